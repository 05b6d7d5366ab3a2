/*
 * Base type for pluggable sources of database connection strings, adding a settable timeout, a
 * connection string builder and a process-wide cache of computed objects. Subclasses supply the
 * main connection string and a Guid-keyed cache entry point, which the shown subclasses route to
 * the string-keyed helper here. Every instance shares one static lock over MemoryCache.Default.
 */
using System;
using System.Configuration.Provider;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public abstract class ConnectionProvider : ProviderBase
    {
        protected int ConnectionTimeout = 30;

        public virtual void SetConnectionTimeout(int timeout)
        {
            ConnectionTimeout = timeout;
        }

        public abstract string GetConnectionStringMain();

        public virtual string GetSchemaConnectionStringMain()
        {
            return GetConnectionStringMain();
        }

        /// <summary>
        /// For example Server "srv", Database "db", User "u", Password "p" and options
        /// "Encrypt=true" give "data source=srv;initial catalog=db;user
        /// id=u;password=p;Encrypt=true".
        /// </summary>
        protected virtual string BuildConnectionString(DatabaseConnectionProperties properties)
        {
            return "data source=" + properties.Server + ";initial catalog=" + properties.Database
                   + ";user id=" + properties.User + ";password=" + properties.Password + RenderAdditionalOptions(properties.AdditionalOptions);
        }

        private string RenderAdditionalOptions(string options)
        {
            var res = "";
            if (!string.IsNullOrEmpty(options))
            {
                // Adds the separator only when missing, so ";Encrypt=true" and "Encrypt=true"
                // render the same.
                res = options.StartsWith(";") ? options : ";" + options;
            }
            return res;
        }

        protected T GetObjectFromCache<T>(string key, Func<T> getObject)
        {
            // A timeout of -1 waits indefinitely.
            CacheLock.AcquireReaderLock(-1);
            try
            {
                if (MemoryCache.Default.Contains(key))
                {
                    return (T)MemoryCache.Default.Get(key);
                }

                // Reads stay shared; only a miss takes the exclusive lock to build and store the
                // value.
                CacheLock.UpgradeToWriterLock(-1);
                var result = getObject();
                // Entries expire one hour after being added, after which the next call rebuilds
                // them.
                MemoryCache.Default.Add(key, result, DateTimeOffset.Now.AddHours(1.0));
                return result;
            }
            finally
            {
                // ReleaseLock frees the lock whether the thread ended up holding the reader or the
                // upgraded writer lock.
                CacheLock.ReleaseLock();
            }
        }

        public void ClearCache()
        {
            CacheLock.AcquireWriterLock(-1);

            try
            {
                // Removes every entry of the shared default cache, not only those this class
                // added; keys are copied to a list first so removal does not disturb the
                // enumeration.
                foreach (var key in MemoryCache.Default.Select(kvp => kvp.Key).ToList())
                    MemoryCache.Default.Remove(key);
            }
            finally
            {
                CacheLock.ReleaseLock();
            }
        }

        public abstract T GetObjectFromCache<T>(Guid id, Func<T> getObject);

        private static readonly ReaderWriterLock CacheLock = new ReaderWriterLock();
    }
}
