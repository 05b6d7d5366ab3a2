/*
 * Builds the SQL connection strings from DataCFG settings and hands them to BuildConnectionString.
 * The main and the schema strings share server, database and options and differ only in
 * credentials. Guid cache lookups are forwarded to the string-keyed overload.
 */
using TelsaVio.Config;
using System;

namespace Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider
{
    public class AppConfigConnectionProvider : ConnectionProvider
    {
        /// <summary>
        /// The leading semicolon joins the options onto the core properties. The certificate trust
        /// option makes the connection encrypt and validate the server certificate.
        /// </summary>
        public override string GetConnectionStringMain()
        {
            DatabaseConnectionProperties connectionProps = new DatabaseConnectionProperties
            {
                Server = DataCFG.SqlServer,
                Database = DataCFG.SqlDatabase,
                User = DataCFG.SqlUser,
                Password = DataCFG.SqlPassword,
                AdditionalOptions = ";" +
                    $"Application Name={DataCFG.ApplicationName};" +
                    $"Connection Timeout={ConnectionTimeout};" +
                    "Encrypt=True;TrustServerCertificate=false;" +
                    "MultipleActiveResultSets=True"
            };

            return BuildConnectionString(connectionProps);
        }

        /// <summary>
        /// Differs from the main method only in the SqlUserSchema/SqlPasswordSchema credentials, so
        /// a change to the option string must be made in both methods.
        /// </summary>
        public override string GetSchemaConnectionStringMain()
        {
            DatabaseConnectionProperties connectionProps = new DatabaseConnectionProperties
            {
                Server = DataCFG.SqlServer,
                Database = DataCFG.SqlDatabase,
                User = DataCFG.SqlUserSchema,
                Password = DataCFG.SqlPasswordSchema,
                AdditionalOptions = ";" +
                    $"Application Name={DataCFG.ApplicationName};" +
                    $"Connection Timeout={ConnectionTimeout};" +
                    "Encrypt=True;TrustServerCertificate=false;" +
                    "MultipleActiveResultSets=True"
            };

            return BuildConnectionString(connectionProps);
        }

        /// <summary>
        /// Passes id.ToString(), so a lookup by a Guid and a lookup by that Guid's string form make
        /// the same call.
        /// </summary>
        public override T GetObjectFromCache<T>(Guid id, Func<T> getObject)
        {
            return GetObjectFromCache(id.ToString(), getObject);
        }
    }
}
