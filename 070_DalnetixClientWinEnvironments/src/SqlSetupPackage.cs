using System.Text.Json.Serialization;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// One file of a server setup release, as the installer service lists it.
/// </summary>
public sealed class SqlSetupPackage
{
    [JsonPropertyName("url")] public string Url { get; set; }
    [JsonPropertyName("fileName")] public string FileName { get; set; }
    [JsonPropertyName("size")] public long Size { get; set; }
    [JsonPropertyName("md5")] public string Md5 { get; set; }

    /// <summary>
    /// Whether the package is the patch, which a patch run needs alone.
    /// </summary>
    [JsonPropertyName("isPatch")] public bool IsPatch { get; set; }
}
