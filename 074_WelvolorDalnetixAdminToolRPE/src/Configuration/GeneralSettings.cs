/*
 * Holds process-wide runtime settings, the facade URL and a run mode, filled either from the
 * application config or by an outside caller through InitExternally. Both paths raise
 * ConfigChanged when they finish. InitFromConfig reads the config only while FacadeUrl is still
 * empty, so a URL set earlier by InitExternally is kept. The run mode is Test for a localhost URL,
 * and otherwise it is taken from ASPNETCORE_ENVIRONMENT.
 */
using System;
using System.Configuration;

namespace Welvolor.Dalnetix.AdminTool.RPE.Configuration
{
    public enum ApplicationRunModes { Unknown, Test, Release }

    public static class RuntimeConfig
    {
        public static event EventHandler ConfigChanged;
        public static string FacadeUrl { get; private set; }

        public static ApplicationRunModes ApplicationRunMode { get; private set; }

        public static void InitFromConfig()
        {
            if (String.IsNullOrEmpty(FacadeUrl))
            {
                FacadeUrl = ConfigurationManager.AppSettings["FacadeServicesUrl"];
                // A null URL counts as not localhost through the ?? false.
                if(FacadeUrl?.Contains("localhost")??false)
                    ApplicationRunMode = ApplicationRunModes.Test;
                else
                {
                    var environment = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
                    // An unset or empty variable gives Release, and so does "Production". Any
                    // other value, such as "Staging", gives Test.
                    ApplicationRunMode = string.IsNullOrEmpty(environment)
                        ? ApplicationRunModes.Release
                        : environment == "Production"
                            ? ApplicationRunModes.Release
                            : ApplicationRunModes.Test;
                }
            }

            // Raised even when nothing was reloaded; both sender and args are null.
            ConfigChanged?.Invoke(null, null);
        }

        /// <summary>
        /// Allowing outsider callers to pass in config settings which aren't stored in a config
        /// </summary>
        public static void InitExternally(string facadeUrl, ApplicationRunModes runMode)
        {
            FacadeUrl = facadeUrl;
            ApplicationRunMode = runMode;

            ConfigChanged?.Invoke(null, null);
        }

        /// <summary>
        /// Read once from this assembly's version when the type is initialized.
        /// </summary>
        public static System.Version AppVersion { get; } = typeof(RuntimeConfig).Assembly.GetName().Version;
    }
}
