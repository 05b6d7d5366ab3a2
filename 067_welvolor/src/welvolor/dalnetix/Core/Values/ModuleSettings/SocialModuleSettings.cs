/*
 * Reads two social-module boolean flags, both about which profiles are shown or used, from the
 * settings XML.
 */
namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class SocialModuleSettings:ModuleSettingVO
    {
        public override string SettingsKey
        {
            get
            {
                return "SOCIAL_SETTINGS";
            }
        }

        public bool ShowFacebookProfilePicture
        {
            get
            {
                return GetBoolValue("show-facebook-profile-picture");
            }
        }

        public bool UseOnlyExactProfiles
        {
            get
            {
                return GetBoolValue("use-only-exact-profiles");
            }
        }
    }
}
