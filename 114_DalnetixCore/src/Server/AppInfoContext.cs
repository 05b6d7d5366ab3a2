namespace Dalnetix.Core.Server;

/// <summary>
/// The calling application of the current request: set when the request starts, it flows with
/// the request's async work and is null outside one.
/// </summary>
public static class AppInfoContext
{
    private static readonly AsyncLocal<AppInfo> Current = new();

    public static AppInfo Get()
    {
        return Current.Value;
    }

    public static void Set(AppInfo appInfo)
    {
        Current.Value = appInfo;
    }
}
