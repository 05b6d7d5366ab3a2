/*
 * Defines a keyed cache of reference-type values with optional absolute expiration, and
 * GetOrCreate to fill a missing entry from a factory.
 */
using System;

namespace PRIVONOR.Core.Cache
{
    public interface ICache
    {
        T Get<T>(string key) where T : class;

        void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class;

        void Remove(string key);

        void Clear();

        T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = null) where T : class;
    }
}
