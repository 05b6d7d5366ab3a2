using Serilog;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using PRIVONOR.Core.Messaging;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;

namespace Dalnetix.Cache.Service {

    /// <summary>
    /// All instances share MemoryCache.Default, so keys from every instance and subclass live in
    /// one store.
    /// </summary>
    public class MemoryCache : ICacheService, IEvictableCacheService, IEnumerationTableCache, ISettingsCache {
        private static readonly ILogger Log = Serilog.Log.ForContext<MemoryCache>();
        /// <summary>
        /// Static and never pruned, so one semaphore per distinct key is kept for the process
        /// lifetime and shared by all instances.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> KeyLocks = new();
        private const int KeyLockTimeoutInSecs = 30;

        public event Action<string> ItemEvicted;

        public IMessageBusManager MessageBusManager { get; set; }

        public virtual void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class {
            // Interval is in minutes; with the default 60, an entry added at 10:00 UTC expires at
            // 11:00 UTC.
            expiration ??= DateTime.UtcNow.AddMinutes(Interval);
            var policy = new CacheItemPolicy {
                AbsoluteExpiration = expiration.Value,
                RemovedCallback = (args) => {
                    // Explicit removals are skipped here because Remove publishes them itself, so
                    // each removal is announced once.
                    if (args.RemovedReason != CacheEntryRemovedReason.Removed) {
                        OnItemRemoved(args.CacheItem.Key);
                    }
                }
            };
            System.Runtime.Caching.MemoryCache.Default.Set(key, value, policy);
        }

        public virtual void Remove(string key) {
            // Publishes only when an entry was actually present, so removing a missing key sends
            // nothing.
            if (System.Runtime.Caching.MemoryCache.Default.Remove(key) != null) {
                OnItemRemoved(key);
            }
        }

        protected virtual void OnItemRemoved(string key) {
            MessageBusManager.Bus.Publish(new InvalidateCacheMessage { CacheKey = key });
            ItemEvicted?.Invoke(key);
        }

        public void Clear() {
            // Keys are copied to a list first so removal does not change the cache while it is
            // being enumerated. Each removed entry is announced as in Remove.
            foreach (var k in System.Runtime.Caching.MemoryCache.Default.Select(kvp => kvp.Key).ToList()) {
                if (System.Runtime.Caching.MemoryCache.Default.Remove(k) != null) {
                    OnItemRemoved(k);
                }
            }
        }

        public virtual T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = default) where T : class {
            var tran = Get<T>(key);
            if (tran != null) {
                return tran;
            }

            // Acquire a per-key lock to prevent concurrent factory calls for the same key (avoids stampede).
            // The wait is bounded by KeyLockTimeoutInSecs; if the wait times out we fall back to invoking
            // the factory without the lock - some duplicate work is preferable to waiting indefinitely.
            var keyLock = KeyLocks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
            // Logged before every wait, including uncontended ones, so it appears on each cache
            // miss.
            Log.Warning("Waiting for lock: {key}", key);
            var lockAcquired = keyLock.Wait(TimeSpan.FromSeconds(KeyLockTimeoutInSecs));
            if (!lockAcquired) {
                Log.Warning("Timed out after {KeyLockTimeoutInSecs}s waiting for cache lock on {key}", KeyLockTimeoutInSecs, key);
            }
            try {
                // Double-check after acquiring the lock (another thread may have cached the value while we waited)
                tran = Get<T>(key);
                if (tran == null) {
                    Log.Warning("Refreshing cache: {key}", key);
                    tran = factory();
                    Add(tran, key, expiration);
                }
            } finally {
                // Release only when Wait succeeded, otherwise the semaphore count would exceed its
                // maximum of one.
                if (lockAcquired) {
                    keyLock.Release();
                }
            }
            return tran;
        }

        /// <summary>
        /// A value stored under the key with a different type yields null, which GetOrCreate treats
        /// as a miss.
        /// </summary>
        public virtual T Get<T>(string key) where T : class {
            var cached = System.Runtime.Caching.MemoryCache.Default.Get(key);
            return cached as T;
        }

        public int Interval { get; set; } = 60;
    }

}
