/*
 * Supplies the main connection string from the "db.connectionString" key of the databaseSettings
 * section, and caches objects under the Guid's string form.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Text.Json;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public class MobileConnectionProvider : ConnectionProvider
    {
        private readonly NameValueCollection _config;
        private const string BaseConnectionStringKey = "db.connectionString";

        public MobileConnectionProvider()
        {
            // The section is read once, when the provider is created, so later configuration
            // changes are not seen.
            _config = (NameValueCollection)ConfigurationManager.GetSection("databaseSettings");
        }

        public override string GetConnectionStringMain()
        {
            // NameValueCollection.Get returns null when the key is absent.
            return _config.Get(BaseConnectionStringKey);
        }

        public override T GetObjectFromCache<T>(Guid id, Func<T> getObject)
        {
            return GetObjectFromCache(id.ToString(), getObject);
        }
    }
}
