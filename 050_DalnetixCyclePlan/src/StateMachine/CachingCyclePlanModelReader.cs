using System;
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.StateMachine;

namespace Dalnetix.CyclePlan.StateMachine
{
    /// <summary>
    /// Caching model reader (for request heavy usage)
    /// </summary>
    public class CachingCyclePlanModelReader : CyclePlanModelReader, ICachingModelReader
    {
        /// <summary>
        /// Cache service
        /// </summary>
        public ICacheService CacheService { get; set; }

        /// <summary>
        /// Refreshing frequency in minutes, default is 60 minutes
        /// </summary>
        public int IntervalMinutes { get; set; } = 60;
        
        /// <summary>
        /// Caching key (unique)
        /// </summary>
        public string CacheKey { get; set; }

        /// <summary>
        /// Volatile so RefreshCache on another thread sees the latest id without locking.
        /// </summary>
        private volatile object _lastId;

        /// <summary>
        /// Cached version of GetPersisted. Cache is refreshed as configured
        /// </summary>
        /// <param name="id">State object Id</param>
        /// <returns>State model</returns>
        public override IStateModel GetPersisted(object id)
        {
            _lastId = id;
            return CacheService.GetOrCreate<IStateModel>(CacheKey, () => base.GetPersisted(id), DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }

        /// <summary>
        /// Refresh cache for last object
        /// </summary>
        public void RefreshCache()
        {
            var lastId = _lastId;
            if (lastId == null)
                return;
            var sm = base.GetPersisted(lastId);
            CacheService.Add(sm, CacheKey, DateTime.UtcNow.AddMinutes(IntervalMinutes));
        }
    }
}
