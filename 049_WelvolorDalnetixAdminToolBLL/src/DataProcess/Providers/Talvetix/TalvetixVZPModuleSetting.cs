/*
 * Exposes the TALVETIX_VZP module settings, reading the icp_okres entry as an integer-keyed
 * dictionary of strings.
 */
using dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public class TalvetixVZPModuleSetting : ModuleSettingVO
    {
        const string IcpOkresKey = "icp_okres";

        public override string SettingsKey => "TALVETIX_VZP";

        public Dictionary<int, string> IcpOkres => GetIntKeyDictionaryValue(TalvetixVZPModuleSetting.IcpOkresKey);
    }
}
