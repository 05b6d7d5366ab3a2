using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalnetix.Client.Win.Environments;

namespace dalnetix.Client.Presentation.Update;

/// <summary>
/// Entry point for the SQL update step (<c>--sql-update</c>), run when the SQL-script channel
/// is behind.
/// </summary>
public static class SqlUpdate
{
    /// <summary>Command-line verb of the SQL step.</summary>
    public const string Verb = "--sql-update";

    /// <summary>Set when the SQL update was already requested at client start.</summary>
    public static bool RequestedAtStart { get; set; }

    /// <summary>Path of the newest prefetched SQL update package folder that holds the
    /// installer, or <c>null</c> when nothing usable is cached.</summary>
    public static string FindPrefetched()
    {
        if (!Directory.Exists(SqlServerSetup.CacheFolder)) return null;
        // A folder only counts when it holds the installer; empty or partial folders are skipped.
        return Directory.EnumerateDirectories(SqlServerSetup.CacheFolder)
            .Where(d => File.Exists(Path.Combine(d, "InceptionCRM.SqlSetup.exe")))
            .OrderByDescending(d => Version.TryParse(Path.GetFileName(d), out var v) ? v : new Version())
            .FirstOrDefault();
    }
}
