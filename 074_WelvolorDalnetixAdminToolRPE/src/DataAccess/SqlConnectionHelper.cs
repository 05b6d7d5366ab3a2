/*
 * Resolves a connection string either as given or by name from the config file's connectionStrings
 * section. It opens SQL connections wrapped in a holder whose Close, Dispose and finalizer all
 * close the connection. GetConnection returns a holder that is already open, and closes it again
 * if opening fails. Callers therefore get either an open connection or an exception. The holder
 * rewraps a malformed connection string error in its own ArgumentException.
 */
using System;

using Microsoft.Data.SqlClient;
using System.Configuration;

namespace Welvolor.Dalnetix.AdminTool.RPE.DataAccess
{
    // A helper class to resolve the connectionstring
    // from a given source, whether it is literally
    // a connection string or a name in the connectionString
    // section of the config file
    static class SqlConnectionHelper
    {
        internal static string GetConnectionString(
            string specifiedConnectionString,
            bool lookupConnectionString,
            bool appLevel)
        {
            // Null or empty input returns null before any lookup.
            if (string.IsNullOrEmpty(specifiedConnectionString))
                return null;

            // Lookup the connection string, if needed
            string connectionString = null;

            // With lookup on, the result is the named config entry, or null when that name is
            // absent; the given string itself is not returned in that case.
            if (lookupConnectionString)
            {
                // null if name is not found in the config
                ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[specifiedConnectionString];
                if (settings != null)
                    connectionString = settings.ConnectionString;

                return connectionString;
            }

            return specifiedConnectionString;
        }

        private static readonly object lockObject = new object();

        internal static SqlConnectionHolder GetConnection(string connectionString)
        {
            // The lock serializes creation and opening across threads, so connections are opened
            // one at a time.
            lock (lockObject)
            {
                SqlConnectionHolder holder = new SqlConnectionHolder(connectionString);

                bool success = false;
                try
                {
                    holder.Open();
                    success = true;
                    return holder;
                }
                finally
                {
                    // success stays false only if Open threw, so the holder is closed while the
                    // exception propagates.
                    if (!success)
                    {
                        holder.Close();
                    }
                }
            }
        }
    }

    internal sealed class SqlConnectionHolder : IDisposable
    {
        internal SqlConnectionHolder(string connectionString)
        {
            try
            {
                Connection = new SqlConnection(connectionString);
            }
            catch (ArgumentException e)
            {
                // Keeps the original exception as the inner exception and names the parameter.
                throw new ArgumentException(Welvolor.Dalnetix.AdminTool.RPE.SR.SqlError_Connection_String, "connectionString", e);
            }
        }

        internal SqlConnection Connection { get; }

        /// <summary>
        /// Closes the connection if the holder is collected without Dispose being called.
        /// </summary>
        ~SqlConnectionHolder() => Close();

        internal void Open()
        {
            // Skipping an already open connection makes repeated Open calls harmless.
            if (Connection.State != System.Data.ConnectionState.Open)
                Connection.Open();
        }

        internal void Close()
        {
            try
            {
                // Only an open connection is closed. An InvalidOperationException from Close is
                // swallowed, so Close, Dispose and the finalizer do not throw it.
                if (Connection != null && Connection.State == System.Data.ConnectionState.Open)
                    Connection.Close();
            }
            catch (InvalidOperationException) { }
        }

        // IDisposable implementation
        public void Dispose() => Close();
    }
}
