/*
 * Reads a module setting's XML into BelsatraOrgUnitBrand entries, each holding parsed org-unit
 * GUIDs, exact integer idnos and from-to idno ranges, and returns them inside
 * BelsatraOrgUnitBrandSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TransferOrder.Common.Validators;

namespace Dalnetix.TransferOrder.Common.WebClient.Validators
{
    /// <summary>
    /// Builds one BelsatraOrgUnitBrand per &lt;item&gt; under &lt;items&gt;; an item with no parseable
    /// values still yields an empty entry.
    /// </summary>
    public class BelsatraOrgUnitBrandSettingsProvider : BaseSettingsProvider<BelsatraOrgUnitBrandSettings>
    {
        public override BelsatraOrgUnitBrandSettings ParseSettings(ModuleSetting ms)
        {
            BelsatraOrgUnitBrandSettings settings = new BelsatraOrgUnitBrandSettings();
            settings.Settings = new List<BelsatraOrgUnitBrand>();

            // Element returns null when a child is absent, so a setting without an items element
            // throws here; the same holds per item for org-units, exact-brand-idnos and
            // idnos-ranges below.
            var items = ms.Data.Root.Element("items").Elements("item").OfType<System.Xml.Linq.XElement>();

            foreach (var item in items)
            {
                BelsatraOrgUnitBrand belsatraOrgUnitBrand = new BelsatraOrgUnitBrand();

                // DescendantNodes reaches elements at any depth and OfType drops text nodes; an
                // element's Value joins all its nested text, so a wrapper element's combined text
                // usually fails to parse and is skipped.
                foreach (var node in item.Element("org-units").DescendantNodes().OfType<System.Xml.Linq.XElement>())
                {
                    Guid value;
                    if (Guid.TryParse(node.Value, out value))
                    {
                        belsatraOrgUnitBrand.OrgUnits.Add(value);
                    }
                }

                foreach (var node in item.Element("exact-brand-idnos").DescendantNodes().OfType<System.Xml.Linq.XElement>())
                {
                    int value;
                    if (int.TryParse(node.Value, out value))
                    {
                        belsatraOrgUnitBrand.ExactIdnos.Add(value);
                    }
                }

                foreach (var node in item.Element("idnos-ranges").DescendantNodes().OfType<System.Xml.Linq.XElement>())
                {
                    int from;
                    int to;
                    // Both attributes must parse; a missing attribute throws, and a pair such as
                    // from="10" to="5" is stored as given in that order.
                    if (int.TryParse(node.Attribute("from").Value, out from) && int.TryParse(node.Attribute("to").Value, out to))
                    {
                        belsatraOrgUnitBrand.IdnosRanges.Add(new Tuple<int, int>(from, to));
                    }
                }

                settings.Settings.Add(belsatraOrgUnitBrand);
            }

            return settings;
        }
    }
}
