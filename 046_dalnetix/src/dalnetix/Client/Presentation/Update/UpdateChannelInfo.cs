/*
 * Holds one channel entry read from the JSON update feed and checks that it is usable before
 * anything is downloaded.
 */
using System.Text.Json.Serialization;

namespace dalnetix.Client.Presentation.Update;

/// <summary>
/// The file a channel points at.
/// </summary>
public sealed class UpdateChannelInfo
{
    [JsonPropertyName("version")] public string Version { get; set; }
    [JsonPropertyName("url")] public string Url { get; set; }
    [JsonPropertyName("size")] public long Size { get; set; }
    [JsonPropertyName("sha256")] public string Sha256 { get; set; }

    /// <summary>Every client must take this version.</summary>
    [JsonPropertyName("required")] public bool Required { get; set; }

    /// <summary>
    /// Null when the version string is missing or malformed, which makes IsValid false.
    /// </summary>
    [JsonIgnore] public Version ParsedVersion => System.Version.TryParse(Version, out var parsed) ? parsed : null;

    /// <summary>
    /// Needs a parseable version, an absolute http or https URL, a positive size and a 64-character
    /// hash. A relative URL, for example, fails.
    /// </summary>
    [JsonIgnore]
    public bool IsValid => ParsedVersion != null
                           && Uri.TryCreate(Url, UriKind.Absolute, out var parsed)
                           && (parsed.Scheme == Uri.UriSchemeHttps || parsed.Scheme == Uri.UriSchemeHttp)
                           && Size > 0 && Sha256?.Length == 64;
}
