using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
    /// <summary>
    /// Rejects password login when it has been disabled in favour of
    /// inception-id based authentication (GeneralSettings.InceptionId is on
    /// and Inception ID is configured). Signed login tokens are not affected.
    /// </summary>
    public class PasswordLoginEnabledCheck : IAuthenticationFilter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PasswordLoginEnabledCheck>();

        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

        /// <summary>
        /// Whether an Inception ID is configured for the deployment.
        /// </summary>
        public bool InceptionIdConfigured { get; set; }

        /// <summary>
        /// True when inception-id login is active, the InceptionId setting is
        /// on and an Inception ID is configured.
        /// </summary>
        public bool IsInceptionIdEnabled
        {
            get
            {
                // Comparing with true makes a null provider, null settings or a null InceptionId
                // count as off.
                if (GeneralSettingsProvider?.Settings?.InceptionId != true)
                    return false;

                // With the setting on but no Inception ID configured, password login stays
                // enabled, and the warning is logged on every evaluation.
                if (InceptionIdConfigured)
                    return true;

                Log.Warning("MOBILE_SETTINGS inception-id is on but Inception ID is not configured - password login stays on");
                return false;
            }
        }

        /// <summary>
        /// Whether password login is accepted. Signed login tokens bypass this
        /// check.
        /// </summary>
        public bool IsPasswordLoginEnabled => !IsInceptionIdEnabled;

        public bool Process(IDictionary<string, string> param, FilterContext context)
        {
            // Only SsoLogin bypasses this check. While inception-id login is active, every other
            // scenario is rejected, including password change and reset.
            if (context.Scenario == AuthenticationScenario.SsoLogin
                || IsPasswordLoginEnabled)
                return true;

            context.FeatureDisabled = true;
            context.Messages.Add("msgPasswordLoginDisabled");
            return false;
        }
    }
}
