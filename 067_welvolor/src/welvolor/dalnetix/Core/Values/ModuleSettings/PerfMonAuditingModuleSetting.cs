/*
 * Reads the PERFMONAUDITING group: an Enabled flag, and Filters, which is the option sets
 * GetOptionSets returns for the names "Filters" and "Filter", each as a string-to-string
 * dictionary.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class PerfMonAuditingModuleSetting : ModuleSettingVO
    {

        public override string SettingsKey
        {
            get
            {
                return "PERFMONAUDITING";
            }
        }

        public bool Enabled { get { return GetBoolValue("Enabled"); } }

        public IEnumerable<Dictionary<string, string>> Filters { get { return GetOptionSets("Filters", "Filter"); } }
    }
}
