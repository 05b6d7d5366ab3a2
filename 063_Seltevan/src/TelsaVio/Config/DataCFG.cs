/*
 * Exposes database connection settings and data folders, each read through ApplicationHelper's
 * lookup with a fixed default when no source defines it. Server, database, user and schema are
 * looked up on every access, so an override set later takes effect. The two passwords and the
 * application name are read once and then kept in static fields. The folder properties pass their
 * setting through MapFolder, which places a relative folder beside the executing assembly or, in a
 * packaged installation, under the per-user data folder and the current database.
 */
using System;

namespace TelsaVio.Config;

public static class DataCFG
{
    private static string s_SqlPassword;
    private static string s_ApplicationName;
    private static string s_SqlPasswordSchema;

    public static string SqlServer
    {
        get { return Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-server", @"(local)\DALNETIX"); }
    }

    public static string SqlDatabase
    {
        get { return Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-database", @"memphis"); }
    }
    public static string SqlUser
    {
        get { return Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-user", @"memuser"); }
    }

    public static string SqlUserSchema
    {
        get { return Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-user-schema", @"MemphisSchema"); }
    }

    public static string SqlPassword
    {
        get
        {
            if (s_SqlPassword == null)
            {
                // The encoded value takes precedence. When it is missing or empty, the empty
                // default selects the plain setting; otherwise the text goes through
                // Cipher.DecodeText.
                string lEncodedPassword = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-password-enc", "");
                if (lEncodedPassword == "")
                {
                    s_SqlPassword = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-password", "CHANGE_ME");
                }
                else
                {
                    s_SqlPassword = welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(lEncodedPassword);
                }
            }
            return s_SqlPassword;
        }
    }

    public static string ApplicationName
    {
        get
        {
            if (s_ApplicationName == null)
            {
                s_ApplicationName = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-app-name", "Inception");
            }
            return s_ApplicationName;
        }
    }

    public static string SqlPasswordSchema
    {
        get
        {
            if (s_SqlPasswordSchema == null)
            {
                // Same order as the main password, using the schema's own pair of keys.
                string lEncodedPassword = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-password-schema-enc", "");
                if (lEncodedPassword == "")
                {
                    s_SqlPasswordSchema = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("db-password-schema", "CHANGE_ME");
                }
                else
                {
                    s_SqlPasswordSchema = welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(lEncodedPassword);
                }
            }
            return s_SqlPasswordSchema;
        }
    }

    public static string UpdateFilesFolder
    {
        get { return MapFolder(Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("update-filesfolder", @".\UpdateFiles")); }
    }

    public static string SyncScriptsFolder
    {
        get { return MapFolder(Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("sync-scripts-folder", @".\SyncScripts")); }
    }

    /// <summary>
    /// Maps a configured folder. Absolute and UNC paths are used as they are. A relative folder becomes
    /// <i>%LocalAppData%\PRIVONOR\InceptionCRM\&lt;folder&gt;\&lt;database&gt;</i> inside a package, and a folder
    /// beside the executing assembly otherwise.
    /// </summary>
    public static string MapFolder(string pFolder)
    {
        // A leading "\\" or a colon after the first character counts as absolute, so "\\srv\share"
        // and "D:\Files" are returned unchanged.
        if (pFolder.StartsWith(@"\\") || pFolder.IndexOf(@":") > 0) // Absolute path
        {
            return pFolder;
        }

        // Only the dot is cut here, so ".\UpdateFiles" becomes "\UpdateFiles".
        if (pFolder.StartsWith(@".\"))
        {
            pFolder = pFolder.Substring(1);
        }

        if (Seltevan.Common.Utils.PackageInfo.IsPackaged)
        {
            // Leading separators are trimmed before combining, so with the default database
            // ".\UpdateFiles" ends in "...\InceptionCRM\UpdateFiles\memphis".
            return Seltevan.Common.Utils.PackageInfo.GetDatabaseFolder(pFolder.TrimStart('\\'), SqlDatabase);
        }

        // Outside a package, the remaining folder is appended to the assembly's directory after a
        // backslash.
        return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\" + pFolder;
    }
}
