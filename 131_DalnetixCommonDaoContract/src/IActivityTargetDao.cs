/*
 * Extends IDao<ActivityTarget> with a listing of all ActivityTarget rows for one activity id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityTargetDao : IDao<ActivityTarget>
    {
        IList<ActivityTarget> FindByActivity(Guid activityid);
    }
}
