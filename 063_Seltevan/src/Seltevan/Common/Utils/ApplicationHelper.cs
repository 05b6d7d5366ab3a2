using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Reflection;
using welvolor.dalnetix.Common.Utils;

namespace Seltevan.Common.Utils
{
    /// <summary>
    /// Reads settings in the order override, companion config file, application config file,
    /// default.
    /// </summary>
    public static class ApplicationHelper
    {
        #region Fields

        /// <summary>
        /// A companion config file, looked for in the working folder and then beside the application.
        /// If it has a setting, it wins over the application configuration file.
        /// </summary>
        private const string AlternateConfigFile = "welvolor.dalnetix.Client.Win.exe.config";
        private static readonly AppSettingsSection _alternateConfigSection;
        private static readonly ConcurrentDictionary<string, string> _overrides = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        static ApplicationHelper()
        {
            // A file in the current working folder wins over the one beside the application.
            string lPath = File.Exists(AlternateConfigFile) ? AlternateConfigFile : Path.Combine(AppContext.BaseDirectory, AlternateConfigFile);
            // Without the file the section stays null and lookups go straight to the application
            // configuration.
            if (!File.Exists(lPath)) return;
            var lMap = new ExeConfigurationFileMap { ExeConfigFilename = lPath };
            var lConfig = ConfigurationManager.OpenMappedExeConfiguration(lMap, ConfigurationUserLevel.None);
            _alternateConfigSection = (AppSettingsSection)lConfig.GetSection("appSettings");
        }

        #region Public Static Methods

        /// <summary>
        /// Sets a value for the setting that wins over the configuration files; null removes it again.
        /// </summary>
        public static void SetOverride(string key, string value) { if (value == null) _overrides.TryRemove(key, out _); else _overrides[key] = value; }

        /// <summary>
        /// Whether the setting was defined anywhere at all, including by <see cref="SetOverride">an override</see>.
        /// </summary>
        public static bool IsConfigured(string key) { return getAppConfigSetting(key, null) != null; }

        /// <summary>The setting's value; null when it is defined nowhere.</summary>
        public static string getAppConfigSetting(string key) { return getAppConfigSetting(key, null); }

        public static string getAppConfigSetting(string key, string dfltValue)
        {
            try
            {
                // Overrides win even when their value is empty.
                if (_overrides.TryGetValue(key, out string lOverride)) return lOverride;
                string retVal = _alternateConfigSection?.Settings[key]?.Value;
                // A key that exists in the companion file with any value hides the application
                // configuration entry.
                if (retVal == null) retVal = ConfigurationManager.AppSettings[key] ?? dfltValue;
                return retVal;
            }
            catch { return dfltValue; }
        }

        public static bool getAppConfigSetting(string key, bool dfltValue)
        {
            string lValue = getAppConfigSetting(key, null);
            if (lValue == null) return dfltValue;
            try
            {
                // Numbers count as flags: "0" is false and any other integer is true; otherwise
                // only "true"/"false" in any case parse.
                if (int.TryParse(lValue, out int lInt)) return lInt != 0;
                return bool.Parse(lValue);
            }
            catch
            {
                return dfltValue;
            }
        }

        /// <summary>
        /// event unsubscribe for memory leak problem
        /// </summary>
        /// <param name="disposingObj"></param>
        public static void ReleaseEvents(object disposingObj)
        {
            // Only non-public instance fields are looked at, which is where field-like events keep
            // their backing delegates.
            FieldInfo[] fields = disposingObj.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            EventInfo[] eventInfos = disposingObj.GetType().GetEvents();
            foreach (FieldInfo field in fields)
            {
                //try to cast the member to a multicast delegate
                MulticastDelegate lDelegates = field.GetValue(disposingObj) as MulticastDelegate;
                //if the cast was successfuly - we found the backing delegate
                if (lDelegates != null)
                {
                    //get list of all subscribed event handlers
                    Delegate[] eventHandlers = lDelegates.GetInvocationList();

                    EventInfo myEventInfo = null;
                    //find the related event info
                    foreach (EventInfo info in eventInfos)
                    {
                        // A backing field is matched to its event by having the same name.
                        if (info.Name == field.Name)
                        {
                            myEventInfo = info;
                            break;
                        }
                    }
                    if (myEventInfo == null) continue;
                    //unsubscribe the event handler
                    foreach (Delegate single_event in eventHandlers)
                    {
                        // Removes every handler that was subscribed when the list was taken.
                        myEventInfo.RemoveEventHandler(disposingObj, single_event);
                    }
                    //get invocation list again, to check whether all event handlers unsubscribed correctly or not
                    eventHandlers = lDelegates.GetInvocationList();
                }
            }
        }

        #endregion
    }
}
