/*
 * Reads the OOU_SETTING group and converts raw strings into a nullable Guid, a string list and
 * typed enum pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class OouModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get { return "OOU_SETTING"; }
        }

        public Guid? ProfileId
        {
            get
            {
                string id = GetValue("profile-id");
                return string.IsNullOrEmpty(id) ? default(Guid?) : new Guid(id);
            }
        }

        public List<string> RejectedValues
        {
            get { return GetKeyListValue("rejected-values").ToList(); }
        }

        public List<KeyValuePair<SectionType, ActionType>> DeniedActions
        {
            get
            {
                // Each stored pair becomes one entry, with order and duplicates kept. Enum.Parse
                // is case-sensitive and throws ArgumentException when a key or value names no
                // SectionType or ActionType member, so one bad pair makes the whole read fail.
                return
                    GetKeyValuePairValue("denied-actions").Select(kvp => new { kvp, key = (SectionType)Enum.Parse(typeof(SectionType), kvp.Key) }).
                        Select(b => new { b, value = (ActionType)Enum.Parse(typeof(ActionType), b.kvp.Value) }).
                        Select(b => new KeyValuePair<SectionType, ActionType>(b.b.key, b.value)).ToList();
            }
        }
    }
}
