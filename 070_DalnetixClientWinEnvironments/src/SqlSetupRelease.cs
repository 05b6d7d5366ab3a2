using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// The latest release of the server setup media as the installer service describes it.
/// </summary>
public sealed class SqlSetupRelease
{
    [JsonPropertyName("version")] public string Version { get; set; }
    [JsonPropertyName("url")] public string Url { get; set; }
    [JsonPropertyName("size")] public long Size { get; set; }
    [JsonPropertyName("sha256")] public string Sha256 { get; set; }

    /// <summary>
    /// The minimum build number of the release.
    /// </summary>
    [JsonPropertyName("minBuild")] public int MinBuild { get; set; }

    /// <summary>
    /// The packages of the release.
    /// </summary>
    [JsonPropertyName("packages")] public List<SqlSetupPackage> Packages { get; set; } = [];

    /// <summary>
    /// Not serialised; it checks only the fields needed to download and verify the media.
    /// </summary>
    [JsonIgnore]
    public bool IsValid => !string.IsNullOrEmpty(Version) && Uri.TryCreate(Url, UriKind.Absolute, out _)
        && Size > 0 && Sha256?.Length == 64;

    /// <summary>
    /// The packages that a run of the given action needs.
    /// </summary>
    public IEnumerable<SqlSetupPackage> PackagesFor(SqlSetupMode mode) =>
        mode == SqlSetupMode.Patch ? Packages.Where(p => p.IsPatch) : Packages;
}
