/*
 * Implements ICache as a pass-through: nothing is stored, Get always returns null, and GetOrCreate
 * runs the factory on every call.
 */
using System;

namespace PRIVONOR.Core.Cache
{
    public class NoCache : ICache
    {
        public T Get<T>(string key) where T : class
        {
            return null;
        }

        public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class
        {
        }

        public void Remove(string key)
        {
        }

        public void Clear()
        {
        }

        public T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = null) where T : class
        {
            return factory();
        }
    }
}
