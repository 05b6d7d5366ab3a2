using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Serilog;
using TelsaVio.Client.Win.Base.Services;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// The emergency tools of the emergency module setting: signing in with one of its emergency
    /// password hashes runs its recovery script on the local database, and the export folder can be
    /// emptied at start.
    /// </summary>
    public static class RecoveryService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(RecoveryService));

        private static readonly Regex BatchSeparator = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Starts the recovery when the password hash is one of the emergency passwords: the
        /// recovery script, and the export folder cleanup when the setting asks for it. Returns the
        /// started tasks; none when the hash is no emergency password or there is nothing to do.
        /// </summary>
        public static IReadOnlyList<Task> RecoverAsync(string pwdHash)
        {
            var tasks = new List<Task>();
            if (string.IsNullOrEmpty(pwdHash))
            {
                return tasks;
            }

            EmergencyModuleSettingDto setting;
            try
            {
                setting = Dalnetix.Core.ServiceLocator.Locator.Get<ISecurityService>("SecurityService").GetEmergencySetting();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "The emergency setting could not be read");
                return tasks;
            }

            if (setting?.Passwords == null || !setting.Passwords.Any(p => string.Equals(p, pwdHash, StringComparison.Ordinal)))
            {
                return tasks;
            }

            Log.Warning("Emergency password used: recovery started");
            if (!string.IsNullOrWhiteSpace(setting.RecoveryScript))
            {
                string script = setting.RecoveryScript;
                tasks.Add(Task.Run(() => RunScript(script)));
            }
            if (setting.CleanupExportFolderOnStartup)
            {
                tasks.Add(CleanupExportFolderAsync());
            }
            return tasks;
        }

        /// <summary>
        /// Deletes the files and folders in the export folder, leaving the folder itself. Without a
        /// configured export folder (the temporary folder stands in) nothing is deleted. Files in use
        /// are skipped.
        /// </summary>
        public static Task CleanupExportFolderAsync()
        {
            string folder = CommonGuiServices.getEncryptedDirectory();
            return Task.Run(() => CleanupFolder(folder));
        }

        private static void CleanupFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)
                || string.Equals(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar),
                    Path.GetFullPath(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                Log.Information("No export folder to clean up ({Folder})", folder);
                return;
            }

            int deleted = 0;
            var directory = new DirectoryInfo(folder);
            foreach (var file in directory.EnumerateFiles())
            {
                try
                {
                    file.Delete();
                    deleted++;
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    Log.Warning(ex, "Export file {File} not deleted", file.FullName);
                }
            }
            foreach (var sub in directory.EnumerateDirectories())
            {
                try
                {
                    sub.Delete(true);
                    deleted++;
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    Log.Warning(ex, "Export folder {Folder} not deleted", sub.FullName);
                }
            }
            Log.Information("Export folder {Folder} cleaned up: {Count} entries deleted", folder, deleted);
        }

        /// <summary>The script runs batch by batch, split at its GO lines, as SQL Server tools run it.</summary>
        private static void RunScript(string script)
        {
            foreach (var batch in BatchSeparator.Split(script).Where(b => !string.IsNullOrWhiteSpace(b)))
            {
                SqlHelper.ExecuteNonQuery(batch, null, CommandType.Text);
            }
            Log.Information("Recovery script run");
        }
    }
}
