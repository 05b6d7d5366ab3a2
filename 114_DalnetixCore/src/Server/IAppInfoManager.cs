namespace Dalnetix.Core.Server;

/// <summary>
/// Knows this application's own id and which calling applications (id and version) it accepts.
/// </summary>
public interface IAppInfoManager
{
    /// <summary>
    /// This application's bundle id.
    /// </summary>
    string GetAppId();

    /// <summary>
    /// True when the calling application's id and version are accepted.
    /// </summary>
    bool DoCheck(AppInfo info);
}
