/*
 * Finds the support address used in error reports, first by a key lookup in the SQL Server
 * database and, if that gives nothing, from the application config.
 */
using Seltevan.Common.Utils;
using TelsaVio.Config;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Data.Common;

namespace TelsaVio.Shared;

#nullable disable

public static class Problem
{
    private static string _hotlineEmail = "";

    public static string HotlineEmail
    {
        get
        {
            // Only a non-empty result is cached, so as long as the address is empty, every read
            // tries the database again.
            if (!String.IsNullOrEmpty(_hotlineEmail)) return _hotlineEmail;
            // Null settings become empty strings, and the 15-second connect timeout limits how
            // long a read can block when the server is down.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = DataCFG.SqlServer ?? string.Empty,
                InitialCatalog = DataCFG.SqlDatabase ?? string.Empty,
                UserID = DataCFG.SqlUser ?? string.Empty,
                Password = DataCFG.SqlPassword ?? string.Empty,
                ApplicationName = "Dalnetix",
                ConnectTimeout = 15
            };
            var connection = new SqlConnection(builder.ConnectionString);
            try
            {
                connection.Open();
                var cmd = new SqlCommand("proc_T0099_SYSINFO_find_by_KEY", connection) {CommandType = CommandType.StoredProcedure};
                cmd.Parameters.Add(new SqlParameter("@KEY_0099", "HOTLINE_EMAIL"));
                SqlDataReader reader = cmd.ExecuteReader();
                // Only the first row is read, and any failure while connecting or querying is
                // swallowed, which leaves the address empty.
                if (reader.Read())
                    _hotlineEmail = reader["VALUE_0099"].ToString();
            }
            catch
            {
                // continue
            }
            finally
            {
                connection.Close();
            }

            if (String.IsNullOrEmpty(_hotlineEmail))
                _hotlineEmail = ApplicationHelper.getAppConfigSetting("hotline-email", "");

            return _hotlineEmail;
        }
    }
}
