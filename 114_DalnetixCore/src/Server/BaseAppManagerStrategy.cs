namespace Dalnetix.Core.Server;

/// <summary>
/// The calling applications a server accepts: each entry pairs an accepted bundle id with an
/// accepted version.
/// </summary>
public abstract class BaseAppManagerStrategy
{
    public IList<AppInfo> Infos { get; set; } = new List<AppInfo>();

    /// <summary>
    /// True when an entry has the caller's bundle id (case ignored) and exactly its version.
    /// </summary>
    public virtual bool IsAccepted(AppInfo info)
    {
        return info != null && Infos != null && Infos.Any(x =>
            string.Equals(x.AppId, info.AppId, StringComparison.OrdinalIgnoreCase) && x.Version == info.Version);
    }
}
