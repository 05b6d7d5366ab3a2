/*
 * Resolves the Windows client's settings: folder paths, culture, the last logged-on user and a few
 * flags. Most values come from the injected ApplicationModuleSetting first, then from an
 * app-config key with a built-in default. Relative paths are anchored to the executable's folder,
 * or, for some folders in a packaged install, mapped through DataCFG.MapFolder. Culture and last
 * user are kept in LocalUserSettings, per database and globally. Each accessor for them first
 * calls EnsureImported, so registry values are offered to that store before it is read or written.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Dalnetix.Shared;
using Seltevan.Common.Utils;
using Microsoft.Win32;
using Welvolor.Dalnetix.Common;

namespace TelsaVio.Config
{
    public static class ClientWinCFG
    {
        /// <summary>
        /// Stays null until Settings is first assigned, so members that read Settings.X need that
        /// assignment to have happened first.
        /// </summary>
        private static ApplicationModuleSetting _settings;

        /// <summary>
        /// Directory of the entry assembly's file; the base that relative paths below are combined
        /// with when not packaged.
        /// </summary>
        public static readonly string AppFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        public static string RemoteSupportFolder
        {
            get
            {
                // In packaged MSIX the install dir is read-only; write under the LocalCache root.
                return PackageInfo.IsPackaged
                    ? Path.Combine(PackageInfo.LocalDataRoot, "RemoteSupport")
                    : Path.Combine(Path.GetDirectoryName(AppFolder), "RemoteSupport");
            }
        }

        public static ApplicationModuleSetting Settings
        {
            get { return _settings; }
            // A null assignment is replaced by an empty ApplicationModuleSetting, so after any
            // assignment the getters can dereference Settings.
            set { _settings = value ?? new ApplicationModuleSetting(); }
        }

        public static string AppCulture
        {
            get
            {
                // Runs before the lookup so values still held only in the registry are offered to
                // LocalUserSettings first.
                EnsureImported();
                // DB (per-local-user) → HKCU (legacy global) → JSON (packaged base) → embedded default.
                // Fallback ak je všetko prázdne (Settings embed je len pri izolovanom spustení)
                return LocalUserSettings.Get(DataCFG.SqlDatabase, "culture")
                       ?? LocalUserSettings.GetGlobal("culture")
                       ?? Settings.AppCulture
                       ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("locale-key", "en-US");
            }
            set
            {
                // The provider is updated before anything is persisted, so the new culture takes
                // effect even if storing it later throws.
                Welvolor.Dalnetix.Common.AppCultureProvider.AppCulture = value;

                EnsureImported();
                LocalUserSettings.Set(DataCFG.SqlDatabase, "culture", value);
                // keep the global (startup) value in sync with the latest choice
                LocalUserSettings.SetGlobal("culture", value);
            }
        }

        public static string StartupCulture
        {
            get
            {
                EnsureImported();
                // Reads only the global entry, skipping the per-database value and the settings
                // and app-config fallbacks that AppCulture uses; the result can be null.
                return LocalUserSettings.GetGlobal("culture");
            }
        }

        private static void EnsureImported()
        {
            // The factory reads the culture and last-user registry values and returns only
            // non-empty ones, so blank registry entries create no keys.
            LocalUserSettings.EnsureImported(() =>
            {
                var d = new System.Collections.Generic.Dictionary<string, string>();
                var culture = WinApplicationHelper.registryRead("Memphis", "Settings", "Culture");
                if (!string.IsNullOrEmpty(culture))
                    d["culture"] = culture; // per-user local-DB store; Settings stays a global fallback
                var lastUser = WinApplicationHelper.registryRead("Memphis", string.Empty, "LastUser");
                if (!string.IsNullOrEmpty(lastUser))
                    d["lastUser"] = lastUser;
                return d;
            });
        }

        /// <summary>
        /// The app-config key wins; Settings.HideSplash is only the default passed to it.
        /// </summary>
        public static bool HideSplash => Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("hide-splash", Settings.HideSplash);

        public static string LastLogonUser
        {
            get
            {
                EnsureImported();
                // per-local-user only (DB → HKCU → blank) — never leak the last user across Windows logins
                return LocalUserSettings.Get(DataCFG.SqlDatabase, "lastUser")
                       ?? LocalUserSettings.GetGlobal("lastUser")
                       ?? string.Empty;
            }
            set
            {
                EnsureImported();
                // Unlike the culture setter, this writes only the per-database entry and leaves
                // the global one unchanged.
                LocalUserSettings.Set(DataCFG.SqlDatabase, "lastUser", value);
            }
        }

        public static string Synchronizer_ClientDataWSUrl()
        {
            // No app-config fallback here; the URL comes only from Settings.
            return Settings.SynchronizerUrl;
        }

        public static string StyleLibraryFile
        {
            get
            {
                var path = Settings.StyleLibraryFile ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("style-library-file", @"Style\dalnetix.isl");
                // A relative value is combined with AppFolder. For example, the default
                // Style\dalnetix.isl becomes AppFolder\Style\dalnetix.isl.
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(AppFolder, path);
                return path;
            }
        }

        public static string[] ResourceAssemblyFolders
        {
            get
            {
                //v exe.config su hodnoty oddelene bodkociarkami, v module settings uz maju znamu dlzku polia
                var folders = Settings.ResourceFolders.ToArray();
                // The config fallback is used only when Settings lists no folders. With the
                // default "resources" the result is one path, AppFolder\resources. With "a;C:\b"
                // it is AppFolder\a and C:\b.
                if (folders.Length == 0)
                    folders = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("resx-assembly-folders", "resources").Split(';');

                var resultArray = new string[folders.Length];
                for (int i = 0; i < folders.Length; i++)
                {
                    string path = folders[i];
                    // An empty entry, for example from a trailing semicolon, combines to AppFolder
                    // itself.
                    if (!Path.IsPathRooted(path))
                        path = Path.Combine(AppFolder, path);
                    resultArray[i] = path;
                }
                return resultArray;
            }
        }

        public static string ClmContentDir
        {
            get
            {
                var setting = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("clm-content-dir", @"htmlContent\clm");
                // There is no Settings override here. Unpackaged, a relative value is returned
                // unchanged, without being combined with AppFolder.
                if (PackageInfo.IsPackaged && !Path.IsPathRooted(setting))
                    return DataCFG.MapFolder(setting);
                return setting;
            }
        }

        public static string ReportsFolder
        {
            get
            {
                var path = Settings.ReportsFolder ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("reports-xml-folder", "reports");

                if (!Path.IsPathRooted(path))
                    path = PackageInfo.IsPackaged ? DataCFG.MapFolder(path) : Path.Combine(AppFolder, path);

                return path;
            }
        }

        public static string PivotTableTemplateFolder
        {
            get
            {
                var path = Settings.PivotTableTemplateFolder ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("PivotTableTemplate-folder", "PivotTableTemplate");
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(AppFolder, path);
                return path;
            }
        }

        public static string PivotTableTemplateDataSheet => Settings.PivotTableTemplateDataSheet ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("PivotTableTemplate-data-sheet", "Data");

        public static string PivotTableTemplatePivotTableSheet => Settings.PivotTableTemplatePivotTableSheet ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("PivotTableTemplate-pivot-table-sheet", "Tabulka");

        public static string StatusAviFile
        {
            get
            {
                var path = Settings.StatusAviFile ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("status-avi-file", @".\resources\Status.avi");
                // The default .\resources\Status.avi is not rooted, so it becomes
                // AppFolder\.\resources\Status.avi; Path.Combine does not collapse the dot
                // segment.
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(AppFolder, path);
                return path;
            }
        }

        /// <summary>
        /// A non-null Settings value wins; otherwise the config key is read, defaulting to false.
        /// </summary>
        public static bool UseExtendedImageLists => Settings.UseExtendedImageLists ?? Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("use-extended-image-lists", false);
    }
}
