using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Serilog;

namespace Seltevan.Common.Utils
{
    /// <summary>
    /// The user's own settings on this machine, kept in one JSON file under the application data folder
    /// (<see cref="FilePath"/>): global ones, and ones per environment. They used to be kept in the registry,
    /// from where <see cref="EnsureImported"/> takes them over once.
    /// </summary>
    public static class LocalUserSettings
    {
        static readonly ILogger Log = Serilog.Log.ForContext(typeof(LocalUserSettings));

        sealed class SettingsFile
        {
            public int Version { get; set; } = 1;

            /// <summary>
            /// When the registry values were taken over; null until then.
            /// </summary>
            public DateTime? MigratedFromRegistry { get; set; }

            /// <summary>
            /// Settings that are not tied to an environment.
            /// </summary>
            public Dictionary<string, string> Global { get; set; }

            /// <summary>
            /// Settings per environment, by its name, compared without case.
            /// </summary>
            public Dictionary<string, Dictionary<string, string>> Environments { get; set; }
        }

        public const string Culture = "culture";

        /// <remarks>
        /// Kept among the global settings.
        /// </remarks>
        public const string LastUser = "lastUser";

        /// <summary>
        /// The "Local\" prefix limits the mutex to the current session, so processes of the same
        /// user sign-in share it.
        /// </summary>
        const string MutexName = @"Local\PRIVONOR.InceptionCRM.UserSettings";
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { WriteIndented = true };
        static readonly TimeSpan RecheckInterval = TimeSpan.FromSeconds(1);
        static readonly object Sync = new object();
        static SettingsFile _cache;
        static DateTime _cacheWriteTime;
        static DateTime _lastCheck;

        /// <summary>
        /// The one file for the user and the machine ("user-settings.json"), under
        /// <see cref="PackageInfo.LocalDataRoot">the application data folder</see>.
        /// </summary>
        public static string FilePath
        {
            get { return Path.Combine(PackageInfo.LocalDataRoot, "user-settings.json"); }
        }

        /// <summary>
        /// The file holding the remembered sign-in of one environment, in the "sso" folder under the application data folder.
        /// </summary>
        public static string SsoFile(string environment)
        { return Path.Combine(PackageInfo.LocalDataRoot, "sso", SafeName(environment) + ".session"); }

        public static string GetGlobal(string name)
        { return Read().Global.GetValueOrDefault(name); }

        public static void SetGlobal(string name, string value)
        {
            // All writes go through Change, which rereads the file first so changes by another
            // process are not lost.
            Change(f => SetValue(f.Global, name, value));
        }

        /// <summary>
        /// Null when the environment name is empty, when the environment is not listed, or when it has no such setting.
        /// </summary>
        public static string Get(string environment, string name)
        {
            if (string.IsNullOrEmpty(environment)) return null;
            // Environment names compare without case, as Normalize makes the dictionary
            // case-insensitive.
            var lValues = Read().Environments.GetValueOrDefault(environment);
            return lValues?.GetValueOrDefault(name);
        }

        /// <summary>
        /// Does nothing for an empty environment name.
        /// </summary>
        public static void Set(string environment, string name, string value)
        {
            if (string.IsNullOrEmpty(environment)) return;
            Change(f =>
            {
                if (!f.Environments.TryGetValue(environment, out Dictionary<string, string> lValues))
                {
                    f.Environments[environment] = lValues = NewValues();
                }
                SetValue(lValues, name, value);
            });
        }

        /// <summary>
        /// Drops the settings of an environment and its remembered sign-in.
        /// </summary>
        public static void RemoveEnvironment(string environment)
        {
            if (string.IsNullOrEmpty(environment)) return;
            Change(f => f.Environments.Remove(environment));
            // The settings are dropped even if deleting the sign-in file fails; that failure is
            // only logged.
            try { File.Delete(SsoFile(environment)); }
            catch (Exception e) { Log.Warning(e, "Unable to delete the remembered sign-in of {Environment}", environment); }
        }

        /// <summary>
        /// Takes the legacy (registry) values into the global settings once, without overwriting a setting
        /// that already has a value, and marks the file as migrated.
        /// </summary>
        public static void EnsureImported(Func<IReadOnlyDictionary<string, string>> legacyValues)
        {
            // Cheap check on the cached copy first; the check inside Change repeats it on fresh
            // data in case another process migrated meanwhile.
            if (Read().MigratedFromRegistry.HasValue) return;
            Change(f =>
            {
                if (f.MigratedFromRegistry.HasValue) return;
                try
                {
                    // The legacy values are read only here, so the registry is not touched once
                    // migrated.
                    foreach (var (name, value) in legacyValues())
                    {
                        if (!f.Global.ContainsKey(name)) SetValue(f.Global, name, value);
                    }
                }
                catch (Exception e) { Log.Warning(e, "Unable to take over the settings from the registry"); }
                // Set even when reading the legacy values failed, so the import is never retried.
                f.MigratedFromRegistry = DateTime.UtcNow;
            });
        }

        /// <summary>
        /// An empty/null value is not kept: the setting is removed instead.
        /// </summary>
        static void SetValue(Dictionary<string, string> values, string name, string value)
        {
            // Removing on empty keeps the file free of blank entries, so a read then yields null.
            if (string.IsNullOrEmpty(value)) { values.Remove(name); return; }
            values[name] = value;
        }

        #region Storage

        /// <summary>
        /// The cached copy is rechecked at most once a second, and the file is read again only when its
        /// write time changed.
        /// </summary>
        static SettingsFile Read()
        {
            lock (Sync)
            {
                var lNow = DateTime.UtcNow;
                // Within a second of the last check the cache is returned without touching the
                // disk, so a change by another process can show up to a second late.
                if (_cache != null && lNow - _lastCheck < RecheckInterval)
                {
                    return _cache;
                }
                _lastCheck = lNow;
                var lWrote = File.Exists(FilePath) ? File.GetLastWriteTimeUtc(FilePath) : DateTime.MinValue;
                // A file that vanished gives MinValue, which differs from the cached time and
                // forces a reload to defaults.
                if (_cache == null || lWrote != _cacheWriteTime)
                {
                    _cache = Load();
                    _cacheWriteTime = lWrote;
                }
                return _cache;
            }
        }

        /// <summary>
        /// Reads, changes and saves the file under the process-wide lock and, across processes, a named mutex.
        /// If the write fails, the failure is logged and the change is not kept.
        /// </summary>
        static void Change(Action<SettingsFile> change)
        {
            lock (Sync)
            {
                // Every write opens the named mutex afresh; the lock keeps threads of this process
                // apart, the mutex separate processes.
                using var lMutex = new System.Threading.Mutex(false, MutexName);
                var lOwned = false;
                try
                {
                    // An abandoned mutex is owned by this thread anyway, so it is treated as
                    // acquired.
                    try { lOwned = lMutex.WaitOne(TimeSpan.FromSeconds(5)); }
                    catch (System.Threading.AbandonedMutexException) { lOwned = true; }
                    // After five seconds the write goes ahead without the mutex, so two processes
                    // can then overwrite each other.
                    if (!lOwned)
                    {
                        Log.Warning("{File} is locked by another process; writing anyway", FilePath);
                    }
                    var lFile = Load();
                    change(lFile);
                    Save(lFile);
                    _cache = lFile;
                    // The cache takes the new write time, so the next Read does not reload the
                    // file it just wrote.
                    _cacheWriteTime = File.GetLastWriteTimeUtc(FilePath);
                    _lastCheck = DateTime.UtcNow;
                }
                catch (Exception e) { Log.Warning(e, "Unable to save {File}", FilePath); }
                finally { if (lOwned) lMutex.ReleaseMutex(); }
            }
        }

        static SettingsFile Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    // A corrupt or unreadable file is logged and replaced by empty settings, which
                    // the next save writes over.
                    return Normalize(JsonSerializer.Deserialize<SettingsFile>(File.ReadAllText(FilePath), Json));
                }
            }
            catch (Exception e) { Log.Warning(e, "Unable to read {File}", FilePath); }
            return Normalize(null);
        }

        /// <summary>
        /// Fills in what is missing and makes every name compare without case.
        /// </summary>
        static SettingsFile Normalize(SettingsFile file)
        {
            file ??= new SettingsFile();
            // Copied into new dictionaries because deserialization makes case-sensitive ones.
            file.Global = new Dictionary<string, string>(file.Global ?? NewValues(), StringComparer.OrdinalIgnoreCase);
            file.Environments = (file.Environments ?? new Dictionary<string, Dictionary<string, string>>())
                .ToDictionary(e => e.Key, e => new Dictionary<string, string>(e.Value ?? NewValues(), StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);

            return file;
        }

        static void Save(SettingsFile file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Replaced as a whole: the file is never read halfway through a write, and a half-written one
            // would have been taken as empty.
            var lTemp = FilePath + ".tmp";
            File.WriteAllText(lTemp, JsonSerializer.Serialize(file, Json));
            // Overwrites the target if present.
            File.Move(lTemp, FilePath, true);
        }

        static Dictionary<string, string> NewValues()
            => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static string SafeName(string name)
        {
            // Any character outside ASCII letters, digits, '-' and '_' becomes '_', so "Prod EU"
            // maps to "prod_eu"; different names can map to the same file.
            return new string(name.Trim().ToLowerInvariant()
                .Select(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '_' ? c : '_').ToArray());
        }

        #endregion
    }
}
