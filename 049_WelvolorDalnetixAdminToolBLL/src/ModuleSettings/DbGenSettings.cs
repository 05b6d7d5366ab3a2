/*
 * Exposes the module settings stored under the key DBGEN_SETTINGS, reading a boolean under
 * "force-enc" and an integer under "code-expiration" through the base class getters.
 */
using welvolor.dalnetix.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.ModuleSettings
{
    public class DbGenSettings : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "DBGEN_SETTINGS";
            }
        }

        public bool ForceEncryption
        {
            get
            {
                return GetBoolValue("force-enc");
            }
        }
        
        public int CodeExpiryInHours
        {
            get
            {
                return GetIntValue("code-expiration");
            }
        }
    }
}
