/*
 * A plain data holder with eight string properties naming a setting attribute, its section and its
 * application. It performs no parsing or validation.
 */
namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class ModuleSettingsSearchVO
    {
        public string ModuleSettingId { get; set; }
        public string Title { get; set; }
        public string AttributeName { get; set; }
        public string AttributeKey { get; set; }
        public string SectionKey { get; set; }
        public string ApplicationName { get; set; }
        public string SectionName { get; set; }
        public string AttributeType { get; set; }
    }
}
