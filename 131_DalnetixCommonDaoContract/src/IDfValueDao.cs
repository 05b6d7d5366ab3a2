/*
 * Extends IDao<DfValue> with value queries by item, related object, owner and date, target-group
 * lookups per user, a parallel-profile count, a lookup by stored value, and an institution search
 * over profile value history.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IDfValueDao : IDao<DfValue>
    {
        IList<DfValue> FindTargetGroupValue(Guid userid, Guid? tgitemid);
        IList<Guid> GetTargetGroup(Guid userid, Guid itemid);
        IList<DfValue> FindValue(Guid? itemid = null, Guid? relatedobject = null, Guid? owner = null, DateTime? date = null);
        int GetParallelProfileCount(Guid itemid, Guid owner);
        IList<DfValue> FindValueByValue(Guid? itemid, string value);        
        IList<InstitutionDto> FindByProfileValueHistory(Guid profileId, string profileValue, DateTime? from, DateTime? to);
    }
}
