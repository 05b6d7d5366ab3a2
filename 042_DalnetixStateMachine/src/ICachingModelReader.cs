/*
 * Declares cache settings (a key, a cache service and an interval in minutes) and a RefreshCache
 * call for a model reader.
 */
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;

namespace Dalnetix.StateMachine
{
    public interface ICachingModelReader
    {
        string CacheKey { get; set; }
        ICacheService CacheService { get; set; }
        int IntervalMinutes { get; set; }

        void RefreshCache();
    }
}
