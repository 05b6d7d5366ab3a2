/*
 * Reads TO precondition settings from the module setting's XML. For each of three group elements
 * under the root, it collects the text of every nested element: as Guids for the templates and
 * org-unit lists, and as plain strings for the states. A group element that is absent yields an
 * empty list, so an unset group never fails parsing.
 */
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.ActivityCR.Service.Settings
{
    public class TOPreconditionValidatorSettingsProvider :
        BaseSettingsProvider<TOPreconditionValidatorSettings>
    {
        public const string TOTeplatesKey = "to-templates";

        public const string TOStatesKey = "to-states";

        public const string EnableForOrgUnit = "enable-for-org-unit";

        public override TOPreconditionValidatorSettings ParseSettings(ModuleSetting o)
        {
            return new TOPreconditionValidatorSettings
            {
                TO_templates = ParseProfileValue(o.Data, TOTeplatesKey),
                TO_states = ParseStatesProfileValue(o.Data, TOStatesKey),
                EnableForOrgUnit = ParseProfileValue(o.Data, EnableForOrgUnit)
            };
        }

        /// <summary>
        /// DescendantNodes walks every depth, so an element that wraps other elements adds its
        /// concatenated text as well as each of its children. For example,
        /// &lt;to-states&gt;&lt;s&gt;A&lt;/s&gt;&lt;s&gt;B&lt;/s&gt;&lt;/to-states&gt; yields ["A",
        /// "B"].
        /// </summary>
        private IList<string> ParseStatesProfileValue(XDocument doc, string groupKey)
        {
            List<string> result = new List<string>();
            XElement valueEditConf = doc.Root.Element(groupKey);

            if (valueEditConf != null)
            {
                IEnumerable<XNode> configurationNodes =
                    valueEditConf.DescendantNodes().Where(n => n is XElement);

                if (configurationNodes != null)
                {
                    foreach (XNode node in configurationNodes)
                    {
                        XElement element = (node as XElement);

                        result.Add(element.Value);
                    }
                }

            }

            return result;
        }

        private IList<Guid> ParseProfileValue(XDocument doc, string groupKey)
        {
            List<Guid> result = new List<Guid>();
            XElement valueEditConf = doc.Root.Element(groupKey);
            if (valueEditConf != null)
            {
                IEnumerable<XNode> configurationNodes =
                    valueEditConf.DescendantNodes().Where(n => n is XElement);
                if (configurationNodes != null)
                {
                    foreach (XNode node in configurationNodes)
                    {
                        // The Guid constructor throws a FormatException when an element's text is
                        // not a Guid, so one malformed entry fails the whole parse.
                        Guid key = new Guid(GetAttributeValue(node, groupKey));

                        result.Add(key);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the element's full text content, which includes the text of any nested elements.
        /// </summary>
        private string GetAttributeValue(XNode node, string atrName)
        {
            XElement element = (node as XElement);

            string value = element.Value;

            return value;
        }

    }
}
