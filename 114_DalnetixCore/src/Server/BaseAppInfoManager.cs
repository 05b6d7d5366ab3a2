namespace Dalnetix.Core.Server;

/// <summary>
/// An application's own id and version; callers are checked against the accepted list of the
/// strategy it is given.
/// </summary>
public abstract class BaseAppInfoManager : IAppInfoManager
{
    public BaseAppManagerStrategy Strategy { get; set; }

    public abstract string GetAppId();

    public abstract AppInfo GetVersion();

    /// <summary>
    /// Without a strategy no restriction is configured and every caller is accepted.
    /// </summary>
    public virtual bool DoCheck(AppInfo info)
    {
        return Strategy == null || Strategy.IsAccepted(info);
    }
}
