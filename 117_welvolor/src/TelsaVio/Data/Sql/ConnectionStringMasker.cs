using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Redacts credential-bearing authentication values from SQL Server ADO.NET connection
    /// strings before the string is embedded in exceptions or logs.
    ///
    /// Microsoft.Data.SqlClient parses every keyword on the connection string, so it owns
    /// every synonym spelling and quoting form correctly. The regex fallback only runs on
    /// a connection string SqlClient cannot parse, where the values must still be hidden.
    ///
    /// Empty values are left as written: that resolves no credential and distinguishes a
    /// legitimately anonymous connection string from a redacted secret.
    /// </summary>
    public static class ConnectionStringMasker
    {
        public const string Mask = "[REDACTED]";

        private static readonly Regex SecretValue = new Regex(
            "(?<key>\\b(?:password|pwd|accesstoken|access\\s+token|client\\s*secret)\\s*=\\s*)" +
            "(?:\"(?:[^\"]|\"\")*\"|'(?:[^']|'')*'|[^;]*)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public static string Sanitize(string connectionString)
        {
            // Null and empty come back as they are.
            if (string.IsNullOrEmpty(connectionString)) return connectionString;

            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                // Only the Password keyword is masked on this path; an empty password stays empty.
                if (!string.IsNullOrEmpty(builder.Password)) builder.Password = Mask;
                // The rebuilt string uses SqlClient's canonical keyword names and ordering, not
                // the caller's original text.
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                // Cuts the value off at the first semicolon unless it is quoted; a quoted value is
                // replaced including its quotes.
                return SecretValue.Replace(connectionString, "${key}" + Mask);
            }
        }
    }
}
