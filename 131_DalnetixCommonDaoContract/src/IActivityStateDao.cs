/*
 * Extends IDao<ActivityState> with a single current-state lookup and a full state list, both keyed
 * by activity id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityStateDao : IDao<ActivityState>
    {
        ActivityState GetCurrentState(Guid act);
        IList<ActivityState> ListStates(Guid act);
    }
}
