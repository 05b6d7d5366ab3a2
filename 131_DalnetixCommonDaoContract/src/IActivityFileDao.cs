/*
 * Extends IDao<ActivityFile> with a lookup that returns all ActivityFile rows for one activity id,
 * as a list.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityFileDao : IDao<ActivityFile>
    {
        IList<Dalnetix.Common.Domain.ActivityFile> FindByActivityId(Guid activityId);
    }
}
