using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seltevan.Common.Utils;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// A shortcut that the installer before this one had created.
/// </summary>
/// <param name="Path">The file of the shortcut.</param>
/// <param name="IsPublic">Whether the shortcut was in one of the folders that every user of the machine sees.</param>
public sealed record LegacyShortcut(string Path, bool IsPublic);

/// <summary>
/// Finds the shortcuts of InceptionCRM and removes the ones that the installer before this one had created.
/// </summary>
public static class ShortcutService
{
    /// <summary>
    /// The name of the only shortcut that the installer creates.
    /// </summary>
    public const string ShortcutName = "InceptionCRM";

    /// <summary>
    /// The path that a shortcut is made to, the execution alias of the packaged application.
    /// </summary>
    public static string AliasPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "Microsoft", "WindowsApps", "InceptionCRM.exe");

    /// <summary>
    /// The file that a shortcut shows as its icon.
    /// </summary>
    public static string IconPath(string dbName) => Path.Combine(PackageInfo.LocalDataRoot, "icons", dbName + ".ico");

    /// <summary>
    /// The arguments of a shortcut that opens the database <paramref name="dbName"/>.
    /// </summary>
    public static string Arguments(string dbName) => $"--db \"{dbName}\"";

    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ShortcutService));

    private static IEnumerable<(string Folder, bool IsPublic)> Folders()
    {
        string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // The user's desktop and pinned taskbar are private; only the common desktop is shared by
        // every user.
        yield return (Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), false);
        yield return (Path.Combine(appData, "Microsoft", "Internet Explorer", "Quick Launch", "User Pinned", "TaskBar"), false);
        yield return (Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), true);
    }

    private static readonly string[] LegacyExecutables =
    [
        "welvolor.dalnetix.Client.Win.exe",
        "welvolor.dalnetix.Client.Win.Loader.exe",
        "Dalnetix.WinClientInstaller.exe",
    ];

    /// <summary>
    /// Finds the shortcuts that another installer had created.
    /// </summary>
    public static IReadOnlyList<LegacyShortcut> FindLegacyShortcuts()
    {
        var found = new List<LegacyShortcut>();
        foreach ((string folder, bool isPublic) in Folders())
        {
            // Only files with the .lnk extension are inspected.
            foreach (string file in EnumerateLinks(folder))
            {
                if (IsLegacyShortcut(file))
                    found.Add(new LegacyShortcut(file, isPublic));
            }
        }
        return found;
    }

    private static bool IsLegacyShortcut(string file)
    {
        try
        {
            using var link = ShellLink.Load(file);
            string target = Path.GetFileName(link.Target ?? "");
            // A shortcut counts as legacy if it points at one of the old executables or passes the
            // restore argument, whatever its target is.
            return LegacyExecutables.Any(e => string.Equals(target, e, StringComparison.OrdinalIgnoreCase))
                || link.Arguments.Contains("-restoreApp", StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception e)
        {
            Log.Debug(e, "Unable to read the shortcut {File}", file);
            return false;
        }
    }

    /// <summary>
    /// Removes the ones of <paramref name="shortcuts"/> that are not public and removes nothing else.
    /// <para>
    /// Returns the public ones, which are left for <see cref="RemovePublicShortcuts"/>.
    /// </para>
    /// </summary>
    public static IReadOnlyList<LegacyShortcut> RemoveLegacyShortcuts(IEnumerable<LegacyShortcut> shortcuts)
    {
        // Public shortcuts are returned, not deleted, so that they can be removed by a separate
        // call, such as one that has the rights for the common folder.
        var skipped = new List<LegacyShortcut>();
        foreach (LegacyShortcut shortcut in shortcuts)
        {
            if (shortcut.IsPublic)
            {
                skipped.Add(shortcut);
                continue;
            }
            Delete(shortcut.Path);
        }
        return skipped;
    }

    /// <summary>
    /// Removes the given files when they are shortcuts in the common desktop folder and were made by an installer before this one.
    /// </summary>
    public static void RemovePublicShortcuts(IEnumerable<string> files)
    {
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
        foreach (string file in files)
        {
            // A file is removed only if it is a .lnk, lies directly in the common desktop folder
            // and is recognised as legacy again, so a list passed from elsewhere cannot widen what
            // gets deleted.
            if (!string.Equals(Path.GetExtension(file), ".lnk", StringComparison.OrdinalIgnoreCase)
                || !string.Equals(Path.GetDirectoryName(Path.GetFullPath(file)), folder, StringComparison.OrdinalIgnoreCase)
                || !IsLegacyShortcut(file))
                continue;
            Delete(file);
        }
    }

    /// <summary>
    /// Creates the only shortcut that the installer leaves behind, on the user's desktop, unless it already exists.
    /// </summary>
    public static void CreateDesktopShortcut()
    {
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        string file = Path.Combine(desktop, "InceptionCRM.lnk");
        // An existing shortcut of the same name is left untouched, even if it points elsewhere.
        if (File.Exists(file)) return;

        // A failure to create the shortcut is logged and does not stop the installation.
        try
        {
            using var link = new ShellLink
            {
                Target = ShortcutService.AliasPath,
                WorkingDirectory = PackageInfo.LocalDataRoot,
                Description = ShortcutName,
            };
            link.Save(file);
        }
        catch (Exception e)
        {
            Log.Warning(e, "Unable to create the desktop shortcut {File}", file);
        }
    }

    /// <summary>
    /// Removes the icon that an installation had downloaded for the database of that installation.
    /// </summary>
    public static void DeleteIcon(string dbName)
    {
        try
        {
            // Deleting an icon that does not exist does not throw.
            File.Delete(IconPath(dbName));
        }
        catch (Exception e)
        {
            Log.Debug(e, "Unable to delete the icon of {Database}", dbName);
        }
    }

    private static void Delete(string file)
    {
        try
        {
            File.Delete(file);
            Log.Information("Legacy shortcut {File} removed", file);
        }
        catch (Exception e)
        {
            Log.Warning(e, "Unable to remove the legacy shortcut {File}", file);
        }
    }

    // A folder that is missing or cannot be listed is skipped, and the shortcuts in it are simply kept.
    private static IEnumerable<string> EnumerateLinks(string folder)
    {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return [];
        }

        try
        {
            // The list is materialised here so that an error while listing is caught in this
            // method rather than in the caller's loop.
            return [.. Directory.EnumerateFiles(folder, "*.lnk")];
        }
        catch (Exception e)
        {
            Log.Debug(e, "Unable to list {Folder}", folder);
            return [];
        }
    }
}
