namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class EntraModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey => "ENTRA_SETTINGS";

        /// <summary>
        /// Reads the "enabled" entry through the boolean lookup inherited from ModuleSettingVO.
        /// </summary>
        public bool Enabled => GetBoolValue("enabled");
    }
}
