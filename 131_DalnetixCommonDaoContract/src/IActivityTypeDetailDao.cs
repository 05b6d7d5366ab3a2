/*
 * Adds to IDao<ActivityTypeDetail> a detail lookup by type id and a string list of multi-target
 * activity keys.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System.Collections.Generic;
using System;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityTypeDetailDao : IDao<ActivityTypeDetail>
    {
        ActivityTypeDetail FindActivityTypeDetail(Guid TypeId);

        List<string> GetKeysOfAllMutliTargetActivities();
    }
}
