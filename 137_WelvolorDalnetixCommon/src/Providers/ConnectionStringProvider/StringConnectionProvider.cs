/*
 * Returns the "Default" connection string from AppConfiguration, or the "main" entry of the
 * application's connection strings when that lookup yields null; caching keys are Guid strings.
 */
using System;
using System.Configuration;
using PRIVONOR.Configuration;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public class StringConnectionProvider : ConnectionProvider
    {
        public override string GetConnectionStringMain()
        {
            return AppConfiguration.GetConnectionString("Default") ?? ConfigurationManager.ConnectionStrings["main"].ConnectionString;
        }

        public override T GetObjectFromCache<T>(Guid id, Func<T> getObject)
        {
            return GetObjectFromCache(id.ToString(), getObject);
        }
    }
}
