using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    /// <summary>
    /// Exposes sync settings as read-only values from the base settings XML: three timer intervals,
    /// start-up, exit and uptime flags, maintenance scripts, chunk size, order export delay and tag
    /// query data. ShortestInterval combines the three intervals into the smallest positive one.
    /// </summary>
    public class SyncModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "SYNC_SETTINGS";
            }
        }

        public int DataSyncInterval
        {
            get
            {
                return GetIntValue("data-sync-interval");
            }
        }

        public int VersionCheckInterval
        {
            get
            {
                return GetIntValue("version-check-interval");
            }
        }

        public int MaintenanceInterval
        {
            get
            {
                return GetIntValue("maintenance-interval");
            }
        }

        public int ShortestInterval()
        {
            // Non-positive intervals are ignored, e.g. 30, 0 and 10 give 10. If all three are zero
            // or negative, Min on the empty sequence throws InvalidOperationException.
            return new[] {DataSyncInterval, VersionCheckInterval, MaintenanceInterval}.Where(i => i > 0).Min();
        }

        public bool SyncOnStartup
        {
            get
            {
                return GetBoolValue("sync-on-startup");
            }
        }

        public bool ForceSyncOnStartup
        {
            get
            {
                return GetBoolValue("force-sync-on-startup");
            }
        }

        public bool ShowPcUptime
        {
            get
            {
                return GetBoolValue("show-pc-uptime");
            }
        }

        public bool ShowAppUptime
        {
            get
            {
                return GetBoolValue("show-app-uptime");
            }
        }

        public bool SyncOnExit
        {
            get
            {
                return GetBoolValue("sync-on-exit");
            }
        }

        public List<KeyValuePair<string, string>> MaintenanceScripts 
        {
            get
            {
                return GetKeyValuePairValue("maintenance-scripts").ToList();
            }
        }

        public int DefaultSyncPackageChunksize
        {
            get
            {
                return GetIntValue("default-syncpackage-chunksize");
            }
        }

        public int OrderExportDelayInMinutes
        {
            get
            {
                return GetIntValue("order-export-delay-in-minutes");
            }
        }

        public string TagsSqlQuery { get { return GetValue("tags-sql-query"); } }
        /// <summary>
        /// Each stored key is parsed with int.Parse, so one non-numeric entry makes the whole
        /// getter throw.
        /// </summary>
        public List<int> TagsValueChangingEntities { get { return GetKeyListValue("tags-value-changing-entities").Select(int.Parse).ToList(); } }
    }
}
