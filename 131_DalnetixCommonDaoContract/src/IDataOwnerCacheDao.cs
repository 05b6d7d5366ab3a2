/*
 * Adds a nullable minimum-timestamp query and a bulk delete, each keyed by two ids.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IDataOwnerCacheDao : IDao<DataOwnerCache>
    {
        DateTime? GetMinTimestamp(Guid roledef, Guid user);
        void DeleteAll(Guid rdId, Guid watcher);
    }
}
