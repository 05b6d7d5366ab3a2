/*
 * Caches boolean rights results in the process-wide MemoryCache under "__rights__" plus the owner
 * key. Each entry expires 15 minutes after it is added, and Invalidate removes one entry early.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using Dalnetix.Security.Service.Contract;
using Spring.Util;

namespace Dalnetix.Security.Service
{
    public class RightsObjectCache : IRightsCache
    {
        public static string Key = "__rights__";

        public void Add(object o, string name)
        {
        }

        private string GetKey(DataOwnerKey t)
        {
            return Key + t.Key;
        }

        public bool? Get(DataOwnerKey owner)
        {
            var key = GetKey(owner);
            var cached = MemoryCache.Default.Get(key);
            if (cached == null)
            {
                return null;
            }

            return (bool) cached;
        }

        public void Add(bool o, DataOwnerKey key)
        {
            AssertUtils.ArgumentNotNull(o, "value");

            // MemoryCache.Add leaves an existing entry in place, so a new value for a still-cached
            // key is dropped until that entry expires or is invalidated.
            MemoryCache.Default.Add(GetKey(key), o, DateTime.Now.AddMinutes(15));
        }

        public void Invalidate(DataOwnerKey owner)
        {
            var key = GetKey(owner);
            MemoryCache.Default.Remove(key);
        }
    }
}
