/*
 * Turns connection names into new, unopened connections and caches each resolved connection string
 * in a static dictionary. A static constructor hooks SqlConnector's failure event, which logs the
 * sanitized connection string and throws DataAccessException.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using PRIVONOR.Configuration;
using TelsaVio.Data.Sql;
using Serilog;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    using System.Collections.Generic;
    using System.Data.Common;

    internal static class DataAccessHelper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(DataAccessHelper));

        /// <summary>
        /// Runs once, before the class is first used, so the handler is registered before any
        /// connection is created.
        /// </summary>
        static DataAccessHelper()
        {
            // Register the connection failure handler
            TelsaVio.Data.Sql.SqlConnector.ConnectionFailed += SqlConnector_ConnectionFailed;
        }

        /// <summary>
        /// It never returns a value, because it always throws after logging.
        /// </summary>
        private static bool SqlConnector_ConnectionFailed(Microsoft.Data.SqlClient.SqlException ex, string connectionString)
        {
            Log.Error(ex, "Connection to DB failed - {ConnectionString}", ConnectionStringMasker.Sanitize(connectionString));
            throw new DataAccessException("Connection to Main DB Failed", ex);
        }

        private static readonly Dictionary<string,string> ConnectionStrings = new Dictionary<string, string>();

        internal static DbConnection GetConnectionByName(string name, DbProviderFactory dbProviderFactory)
        {
            string connStr;
            // The lookup is checked again inside the lock, so only one thread resolves and adds a
            // missing name.
            if (!ConnectionStrings.TryGetValue(name, out connStr))
            {
                lock (ConnectionStrings)
                {
                    if (!ConnectionStrings.TryGetValue(name, out connStr))
                    {
                        // The default name first maps to the "Default" entry; if that is null, the
                        // name itself is looked up, and if both are missing
                        // InvalidOperationException is thrown and nothing is cached.
                        if (name == DataAccessBase.CONNECTION_NAME)
                        {
                            connStr = AppConfiguration.GetConnectionString("Default");
                        }
                        
                        if (connStr == null)
                            connStr = AppConfiguration.GetConnectionString(name) ?? throw new System.InvalidOperationException();

                        ConnectionStrings.Add(name, connStr);
                    }
                }
            }

            // Every call creates a separate connection object.
            DbConnection conn = dbProviderFactory.CreateConnection();
            conn.ConnectionString = connStr;

            return conn;
        }
    }
}
