/*
 * InceptionId is true only when the text under "inception-id" parses as the boolean true. Missing,
 * empty or unparsable text reads as false.
 */
namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class LoginModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get { return "MOBILE_SETTINGS"; }
        }

        public bool InceptionId
        {
            get
            {
                bool result;
                return bool.TryParse(GetValue("inception-id"), out result) && result;
            }
        }
    }
}
