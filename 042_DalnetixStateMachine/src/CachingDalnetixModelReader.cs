/*
 * Reads the persisted state model through a cache under CacheKey, expiring IntervalMinutes after
 * each store; RefreshCache reloads from the base reader and overwrites that entry.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao;
using System;
using Welvolor.StateMachine;
using Serilog;

namespace Dalnetix.StateMachine
{
    public class CachingDalnetixModelReader : DalnetixModelReader, ICachingModelReader
    {
        public ICacheService CacheService { get; set; }

        public int IntervalMinutes { get; set; } = 60;

        /// <summary>
        /// Holds the id from the latest GetPersisted call so RefreshCache can reload it; while it
        /// is null, RefreshCache does nothing.
        /// </summary>
        private volatile object _lastId;

        public string CacheKey { get; set; }

        public override IStateModel GetPersisted(object id)
        {
            _lastId = id;
            return CacheService.GetOrCreate<IStateModel>(CacheKey, () => base.GetPersisted(id), DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }

        public void RefreshCache()
        {
            var i = _lastId;
            if (i == null)
                return;
            var sm = base.GetPersisted(i);
            CacheService.Add(sm ,CacheKey, DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }
    }
}
