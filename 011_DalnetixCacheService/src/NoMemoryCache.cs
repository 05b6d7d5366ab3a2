/*
 * Caches nothing: Add discards values, and GetOrCreate runs the factory on every call.
 */
using System;

namespace Dalnetix.Cache.Service {

    public class NoMemoryCache : MemoryCache {

        public override void Add<T>(T value, string key, DateTimeOffset? expiration = null) {
            // ignore adding to cache
        }

        public override T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = default) {
            // Skips the base per-key lock, so concurrent calls for one key each run the factory.
            return factory();
        }
    }

}
