/*
 * Exposes the G2N_SETTINGS group. Its only value, Chains, is the read-only key list
 * GetKeyListValue returns for "chains", passed through as the base class produces it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class G2NModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
                get { return "G2N_SETTINGS"; }
        }

        [DisplayName("Chains")]
        [Description("List of chains that are allowed for Gross to Net usage")]
        public IEnumerable<string> Chains { get { return GetKeyListValue("chains"); } }


    }
}
