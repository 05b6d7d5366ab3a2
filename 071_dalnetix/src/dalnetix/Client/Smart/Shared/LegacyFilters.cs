/*
 * exposes one app config setting, read once when the type is first used, with true passed as the
 * fallback
 */
namespace dalnetix.Client.Smart.Shared;

public static class LegacyFilters
{
    public static bool IsOn { get; } = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("WinClient.LegacyFilters", true);
}
