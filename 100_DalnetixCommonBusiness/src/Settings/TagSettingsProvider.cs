/*
 * Turns a module setting's XML into TagSettings items. Each "item" element under the root's "tags"
 * element becomes one entry with its id and name attributes and a tag list. When the "tags"
 * element is absent, the result is an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.ModuleSettings;

namespace Dalnetix.Common.Business.Settings
{
    public class TagSettingsProvider : BaseSettingsProvider<List<TagSettings>>
    {
        public const string TypeSettingsKey = "settings";
        public const string TagsKey = "tags";
        public const string TagKey = "item";

        public override List<TagSettings> ParseSettings(ModuleSetting ms)
        {
            return ParseTypes(ms.Data, ms);
        }

        #region Private members

        private List<TagSettings> ParseTypes(XDocument ms, ModuleSetting tms)
        {
            var typesElement = ms.Root.Element(XName.Get(TagsKey));
            if (typesElement != null)
            {
                return typesElement.Elements(XName.Get(TagKey)).ToList().Select(x => ParseType(x, tms)).ToList();
            }

            
            return new List<TagSettings>();
        }

        private TagSettings ParseType(XElement el, ModuleSetting tms)
        {
            // Casting a missing attribute to string gives null rather than throwing.
            TagSettings ts = new TagSettings {Id = (string)el.Attribute(XName.Get("id"))};
            ts.Name = el.Attribute(XName.Get("name"))?.Value;
            // A "tags" value of "a;b" yields ["a","b"]; without the attribute, Tags stays null.
            ts.Tags = el.Attribute(XName.Get(TagsKey))?.Value.Split(';').ToList();
            return ts;
        }

        #endregion
    }
}
