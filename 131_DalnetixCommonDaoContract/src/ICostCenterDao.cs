/*
 * Adds a parent CostCenter lookup for a child id and a listing by reference id at an optional
 * date.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICostCenterDao : IDao<CostCenter>
    {
        CostCenter GetParent(Guid childId);
        IList<CostCenter> ListByRefId(Guid refid, DateTime? dateTime = null);
    }
}
