/*
 * Reads a search-config override list as a string dictionary and a list of custom field keys to
 * hide, both taken from the base settings XML.
 */
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class SearchConfigOverrideModuleSetting : ModuleSettingVO
    {
        public const string OverrideSuffix = "_OVERRIDE";

        public Dictionary<string, string> List
        {
            get
            {
                return GetDictionaryValue("list");
            }
        }

        public List<string> HideDynFields
        {
            get { return GetKeyListValue("hide-customfields").ToList(); }
        }
    }
}
