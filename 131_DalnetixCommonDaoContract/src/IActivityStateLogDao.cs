/*
 * Extends IDao<ActivityStateLog> with a current-state lookup keyed by activity id.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityStateLogDao : IDao<ActivityStateLog>
    {
        ActivityStateLog GetCurrentState(Guid act);
    }
}
