/*
 * Reads the configuration's "Default" connection string once, in the constructor, and returns that
 * same value on every call. Guid cache lookups are forwarded to the string-keyed overload.
 */
using PRIVONOR.Configuration;
using System;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public class ConfigurationConnectionProvider : ConnectionProvider
    {
        private readonly string _connectionString;

        public ConfigurationConnectionProvider()
        {
            _connectionString = AppConfiguration.GetConnectionString("Default");
        }

        public override string GetConnectionStringMain()
        {
            return _connectionString;
        }

        public override T GetObjectFromCache<T>(Guid id, Func<T> getObject)
        {
            return GetObjectFromCache(id.ToString(), getObject);
        }
    }
}
