/*
 * Caches the persisted state model under one configured key for IntervalMinutes. RefreshCache
 * reloads the model using the id from the most recent GetPersisted call, and does nothing if no
 * lookup has happened yet. The id field is volatile so that a refresh on another thread sees the
 * latest id.
 */
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.StateMachine;

using System;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class CachingActivityModelReader : ActivityModelReader, ICachingModelReader
    {
        private volatile object _lastId;

        public ICacheService CacheService { get; set; }

        public string CacheKey { get; set; }

        public int IntervalMinutes { get; set; } = 60;



        public override IStateModel GetPersisted(object id)
        {
            _lastId = id;

            return CacheService.GetOrCreate(CacheKey, () => base.GetPersisted(id), DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }

        public void RefreshCache()
        {
            object id = _lastId;
            if (id == null)
            {
                return;
            }

            IStateModel model = base.GetPersisted(id);
            CacheService.Add(model, CacheKey, DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }
    }
}
