using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Cache.Service {

    public class UserMemoryCache : MemoryCache {

        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// The current user's Id is appended, so SecurityService.CurrentUser must be set for every
        /// operation.
        /// </summary>
        public override void Add<T>(T value, string key, DateTimeOffset? expiration = null) {
            base.Add(value, GetCacheKey(key), expiration);
        }

        public override T Get<T>(string key) {
            return base.Get<T>(GetCacheKey(key));
        }

        public override void Remove(string key) {
            base.Remove(GetCacheKey(key));
        }

        /// <summary>
        /// The base event is not raised here, and the published key already carries the user
        /// suffix.
        /// </summary>
        protected override void OnItemRemoved(string key) {
            MessageBusManager.Bus.Publish(new InvalidateCacheMessage { CacheKey = key, IsUserCache = true });
        }

        private string GetCacheKey(string key) {
            return key + "_" + SecurityService.CurrentUser.Id.ToString();
        }

        public override T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = default) {
            // Check if it exists -> lock -> check again -> add new data.
            var role = Get<T>(key);
            if (role == null) {
                // One lock object per key and user (interned), so different users can still run in parallel.
                var syncObject = string.Intern(GetCacheKey(key));
                System.Threading.Monitor.Enter(syncObject);
                try {
                    // Double-check after acquiring the lock (another thread may have cached the value while we waited)
                    role = Get<T>(key);
                    if (role == null) {
                        role = factory();

                        // Add is passed the raw key because it appends the user suffix itself.
                        Add(role, key, expiration);
                    }
                } finally {
                    System.Threading.Monitor.Exit(syncObject);
                }
            }
            return role;
        }
    }

}
