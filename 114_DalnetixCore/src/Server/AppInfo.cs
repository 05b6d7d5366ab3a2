namespace Dalnetix.Core.Server;

/// <summary>
/// The calling application as it names itself: bundle id, version and platform (the web host
/// reads them from the app-id, version and app-plt request headers).
/// </summary>
public class AppInfo
{
    public AppInfo()
    {
    }

    public AppInfo(string appId, string version, string platform)
    {
        AppId = appId;
        Version = version;
        Platform = platform;
    }

    public string AppId { get; set; }
    public string Version { get; set; }
    public string Platform { get; set; }

    /// <summary>
    /// True for the browser client, whose platform is "web"; mobile apps name their own.
    /// </summary>
    public bool IsWeb => string.Equals(Platform, "web", StringComparison.OrdinalIgnoreCase);
}
