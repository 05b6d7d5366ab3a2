/*
 * Brings a SQL Server schema up to the highest version listed in Scripts by running embedded .sql
 * resources one version at a time. The static Update wraps the work and turns any exception into a
 * failed result. The private Update reads the customer name and the stored version from
 * T0099_SYSINFO, then moves to the next higher known version on each pass. Each step runs its
 * schema script and stores the new version in one serializable transaction that locks the info
 * table, then runs that customer's data script for the version, if one exists, in a second
 * transaction. The version is read again after every step, so a step already done by another
 * process is not repeated.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;
using Serilog;

namespace PRIVONOR.DbSchemaMigration
{
    public class SchemaUpdater
    {
        static readonly ILogger Log = Serilog.Log.ForContext<SchemaUpdater>();

        readonly System.Reflection.Assembly _assembly;
        readonly string _assemblyName;
        readonly string _connectionString;
        readonly Scripts _scripts;

        /// <summary>
        /// Seconds, applied only to commands inside ExecuteTransaction; the plain version and
        /// customer reads keep the provider default.
        /// </summary>
        const int CommandTimeout = 600;

        /// <summary>
        /// Private, so instances come only from the static Update; each reads resources from this
        /// class's own assembly.
        /// </summary>
        SchemaUpdater(string connectionString)
        {
            _assembly = typeof(SchemaUpdater).Assembly;
            _assemblyName = _assembly.GetName().Name;
            _connectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
            _scripts = new Scripts();
        }

        /// <summary>
        /// Never throws: a null connection string or any exception not handled further down is
        /// logged and returned as a Failed result carrying the exception message.
        /// </summary>
        public static SchemaUpdateResult Update(string connectionString)
        {
            try
            {
                return new SchemaUpdater(connectionString).Update();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unhandled update exception");
                return SchemaUpdateResult.Failed("Unhandled exception: " + ex.Message);
            }
        }

        string GetResource(string resourceName, string scriptFolder)
        {
            // Embedded resource names join the assembly name, the folder and the file, so script N
            // in folder Scripts is looked up as "<assembly>.Scripts.N.sql"; an unknown name throws
            // before a stream is opened, and the callers turn that into a failed result.
            var fileName = $"{_assemblyName}.{scriptFolder}.{resourceName}.sql";
            if (!_assembly.GetManifestResourceNames().Contains(fileName))
                throw new ArgumentOutOfRangeException("resourceName", fileName, "Resource not found");

            using (var stream = new StreamReader(_assembly.GetManifestResourceStream(fileName)))
            {
                return stream.ReadToEnd();
            }
        }

        /// <summary>
        /// Returns NoNeed when the stored version is at or above the highest key in Scripts;
        /// otherwise it applies each higher version in ascending order and stops at the first
        /// failing step, which leaves earlier steps committed.
        /// </summary>
        private SchemaUpdateResult Update()
        {
            // Upper-cased because the data script keys are upper case and the dictionary lookup is
            // case-sensitive.
            var customer = GetCustomer().ToUpper();
            int currentVersion;
            try
            {
                currentVersion = GetCurrentVersion();
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to obtain current db version");
                return SchemaUpdateResult.Failed("Unable to obtain current db version: " + e.Message);
            }
            // Falls back to 0 when no version scripts exist, so any stored version, including 0
            // from a missing row, then counts as up to date.
            var maxNewerVersion = _scripts.VersionScripts.Any() ? _scripts.VersionScripts.Keys.Max() : 0;

            if (currentVersion > maxNewerVersion)
            {
                Log.Warning($"Current version {currentVersion} is higher than maximal known {maxNewerVersion}.");
            }

            if (currentVersion >= maxNewerVersion)
            {
                return SchemaUpdateResult.NoNeed();
            }

            while (currentVersion < maxNewerVersion)
            {
                // Takes the smallest known version above the current one, so gaps in the numbering
                // are skipped: a stored 350 goes first to 398, and a stored 401 goes to 402.
                var nextVersion = _scripts.VersionScripts.Keys.Where(k => k > currentVersion).OrderBy(k => k).First();

                Log.Information($"Starting update to version {nextVersion}...");

                string script;
                int dataScriptVersion;
                try
                {
                    script = GetResource(_scripts.VersionScripts[nextVersion], "Scripts");
                    // Returns nextVersion only when this call wrote it; when another process
                    // moved the version first, the result differs and the update is skipped.
                    dataScriptVersion = ExecuteTransaction(currentVersion, script, nextVersion);
                }
                catch (Exception e)
                {
                    var errMsg = $"Version update to {nextVersion} ({_scripts.VersionScripts[nextVersion]})";
                    Log.Error(e, errMsg);
                    // Returns at once; versions committed earlier in this loop stay in place.
                    return SchemaUpdateResult.Failed(errMsg + " failed:\n" + e);
                }
                Log.Information($"Schema updated to version {nextVersion} ({_scripts.VersionScripts[nextVersion]}) finished.");

                // Equal only when this call committed nextVersion; a data script must run straight
                // after its own schema step, so a version written by another process skips it
                // here.
                if (dataScriptVersion != nextVersion)
                {
                    Log.Warning("Skipping data script, due to version mismatch. Expected {Expected}, current {Current}",
                        currentVersion,
                        dataScriptVersion);
                }
                else
                {
                    // Null when no data script exists for this version and customer; then only the
                    // schema step runs.
                    var dataScriptName = _scripts.GetDataScript(dataScriptVersion, customer);
                    if (dataScriptName != null)
                    {
                        var dataScript = GetResource(dataScriptName, "DataScripts");
                        try
                        {
                            // No target version is passed, so the stored version is not touched,
                            // and the lock check still skips the script if the version moved. The
                            // schema step is already committed, so after a failure here a later
                            // run starts above this version and does not run this data script
                            // again.
                            ExecuteTransaction(dataScriptVersion, dataScript);
                            Log.Information("Data script {DataScriptName} for version {Version} executed successfully",
                                dataScriptName,
                                dataScriptVersion);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e,
                                "Data script {DataScriptName} update at {Version} failed",
                                dataScriptName,
                                dataScriptVersion);
                            return SchemaUpdateResult.Failed("Data script update at " + dataScriptVersion +
                                                             " failed:\n" + e);
                        }
                    }
                }
                // Read again instead of set to nextVersion, so progress made by another process is
                // picked up and the loop ends once the stored version reaches the maximum.
                currentVersion = GetCurrentVersion();
            }
            return SchemaUpdateResult.Succeed();
        }

        /// <summary>
        /// Unlocked read on its own connection, used before the loop and between steps.
        /// </summary>
        private int GetCurrentVersion()
        {
            using (var conn = new SqlConnection(_connectionString))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandType = CommandType.Text;
                return GetCurrentVersion(cmd, false);
            }
        }

        /// <summary>
        /// Runs the script only when the stored version still equals version, so schema change and
        /// new version number commit or roll back together. Example with version 400 and target
        /// 401: a stored 400 becomes 401 and returns 401; a stored 401 rolls back and returns 400;
        /// a stored 402 rolls back and returns 402.
        /// </summary>
        private int ExecuteTransaction(int version, string script, int? updatedVersionNumber = null)
        {
            using (var conn = new SqlConnection(_connectionString))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction(IsolationLevel.Serializable))
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandTimeout = CommandTimeout;
                    cmd.Transaction = trans;
                    cmd.CommandType = CommandType.Text;
                    // tablockx with holdlock keeps an exclusive lock on the whole info table until
                    // the transaction ends, so a second updater blocks here until the first
                    // commits or rolls back.
                    var curVersion = GetCurrentVersion(cmd, true);

                    if (curVersion != version)
                    {
                        Log.Information("Version was changed before aquiring lock, skipping update");
                        trans.Rollback();
                        // Never report the target version when this call did not write it.
                        return curVersion == updatedVersionNumber ? version : curVersion;
                    }

                    // Every GO batch runs inside this transaction; if one throws, the uncommitted
                    // transaction is disposed and all batches roll back.
                    Execute(cmd, script);

                    if (updatedVersionNumber.HasValue)
                    {
                        cmd.CommandText =
                            "exec proc_T0099_SYSINFO_update_value_for_key 'SCHEMA_VERSION', @version";
                        // The version is stored as text; the parameter goes on the same command
                        // after the script batches have run.
                        cmd.Parameters.AddWithValue("@version", updatedVersionNumber.Value.ToString());
                        cmd.ExecuteNonQuery();
                    }
                    
                    trans.Commit();
                    return updatedVersionNumber ?? version;
                }
            }
        }

        /// <summary>
        /// Serves both callers; the lock hint is added only for the read inside
        /// ExecuteTransaction's transaction.
        /// </summary>
        private int GetCurrentVersion(IDbCommand cmd, bool lockTable)
        {
            cmd.CommandText = "select cast(VALUE_0099 as int) from T0099_SYSINFO " +
                              (lockTable ? "with (tablockx, holdlock)" : "") +
                              " where KEY_0099 = 'SCHEMA_VERSION'";
            var result = cmd.ExecuteScalar();
            // A missing row or a NULL value yields 0, so an empty info table counts as version 0
            // and every known version is applied.
            return (result as int?) ?? 0;
        }

        /// <summary>
        /// Strips a trailing "_SYNC", e.g. "FENTAFEN_SK_SYNC" becomes "FENTAFEN_SK".
        /// </summary>
        private string GetCustomer()
        {
            using (var conn = new SqlConnection(_connectionString))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select VALUE_0099 from T0099_SYSINFO where KEY_0099 = 'LINKED_SYNC_DB'";
                // The LINKED_SYNC_DB value names the customer used to pick data scripts; the
                // suffix check is case-sensitive.
                var res = (string)cmd.ExecuteScalar();
                if (res.EndsWith("_SYNC"))
                    res = res.Substring(0, res.Length - 5);
                return res;
            }
        }

        /// <summary>
        /// Splits a script into batches at lines starting with GO, which SqlCommand does not
        /// accept, and sends each batch through the caller's command so the batches share its
        /// transaction and timeout.
        /// </summary>
        private void Execute(SqlCommand cmd, string script)
        {
            var prefixes = new[]
            {
                "CREATE PROCEDURE ",
                "CREATE FUNCTION ",
                "CREATE VIEW ",
                "CREATE TABLE ",
            };

            // Removing carriage returns makes CRLF and LF scripts split into the same lines.
            var lines = script.Replace("\r", "").Split('\n');
            var sb = new StringBuilder();

            for (var i = 0; i < lines.Length; i++)
            {
                // The upper-cased copy is used only for the checks; the text that is sent keeps
                // its original case.
                var line = lines[i].ToUpper();

                // Execute "GO" blocks
                if (line.StartsWith("GO"))
                {
                    // Everything buffered since the previous GO goes out as one batch; the GO line
                    // itself is never added to a batch.
                    cmd.CommandText = sb.ToString();
                    Log.Debug("Executing: " + Environment.NewLine + cmd.CommandText);
                    cmd.ExecuteNonQuery();
                    sb.Clear();
                }
                else
                {
                    // Add "dbo." before the object definition name (if it doesn't already have it)
                    foreach (var prefix in prefixes)
                    {
                        // Matches only when the keyword starts the line with one space after it,
                        // and skips names already written as dbo. or [dbo].
                        if (line.StartsWith(prefix.ToUpper()) &&
                            !line.StartsWith(prefix.ToUpper() + "DBO.") &&
                            !line.StartsWith(prefix.ToUpper() + "[DBO].")
                        )
                        {
                            // Inserting at the prefix length places the schema right after the
                            // keyword, so "create view Foo" becomes "create view dbo.Foo".
                            lines[i] = lines[i].Insert(prefix.Length, "dbo.");
                        }
                    }

                    // Store all other lines
                    sb.AppendLine(lines[i]);
                }
            }
        }
    }
}
