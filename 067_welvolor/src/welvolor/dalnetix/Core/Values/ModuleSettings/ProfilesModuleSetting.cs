/*
 * Reads two read-only switches from PROFILES_SETTINGS, one for dynamically calculated profiles and
 * one for user profiles, each through GetBoolValue on its own key.
 */
namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class ProfilesModuleSetting : ModuleSettingVO
    {

        public override string SettingsKey
        {
            get
            {
                return "PROFILES_SETTINGS";
            }
        }

        public bool UseDynamicCalculatedProfiles { get { return GetBoolValue("use-dynamic-profiles"); } }

        public bool UseDynamicCalculatedUserProfiles { get { return GetBoolValue("use-dynamic-user-profiles"); } }

    }
}
