using Seltevan.Common.Utils;

namespace Welvolor.Dalnetix.Common
{
    /// <summary>
    /// The application's culture name (such as "en-US") for the layers below the Windows client.
    /// The client sets it from its own setting; until then the configured locale is used.
    /// </summary>
    public static class AppCultureProvider
    {
        private static string _appCulture;

        public static string AppCulture
        {
            get { return _appCulture ?? ApplicationHelper.getAppConfigSetting("locale-key", "en-US"); }
            set { _appCulture = value; }
        }
    }
}
