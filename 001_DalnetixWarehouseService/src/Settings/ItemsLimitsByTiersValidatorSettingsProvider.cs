/*
 * Reads item limit settings for persons and institutions from a module setting. Profile ids come
 * straight from setting values, while each limits group is read from the setting's XML data as
 * elements carrying a profile value and a maximum amount.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Warehouse.Service.Contract.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.Warehouse.Service.Settings
{
    public class ItemsLimitsByTiersValidatorSettingsProvider : BaseSettingsProvider<ItemsLimitsByTiersValidatorSettings>
    {
        public const string PersonProfileIdKey = "person-profile-id";
        public const string InstitutionProfileIdKey = "institution-profile-id";
        public const string PersonLimitsKey = "person-limits";
        public const string InstitutionLimitsKey = "institution-limits";
        public const string ProfileValueKey = "profile-value";
        public const string MaxAmountKey = "max-amount";

        public override ItemsLimitsByTiersValidatorSettings ParseSettings(ModuleSetting o)
        {
            return new ItemsLimitsByTiersValidatorSettings
            {
                PersonProfileId = o.GetGuidValue(PersonProfileIdKey),
                InstitutionProfileId = o.GetGuidValue(InstitutionProfileIdKey),
                PersonLimits = ParseItemLimitsForProfileValue(o.Data, PersonLimitsKey),
                InstitutionLimits = ParseItemLimitsForProfileValue(o.Data, InstitutionLimitsKey)
            };
        }

        /// <summary>
        /// Reads the element named groupKey under the document root; when it is absent the result
        /// is an empty list.
        /// </summary>
        private IList<ItemLimitsForProfileValue> ParseItemLimitsForProfileValue(XDocument doc, string groupKey)
        {
            IList<ItemLimitsForProfileValue> result = new List<ItemLimitsForProfileValue>();
            XElement elem = doc.Root.Element(groupKey);

            if(elem != null)
            {
                // DescendantNodes walks every level below the group, so elements nested at any
                // depth each become a limit entry.
                var nodes = elem.DescendantNodes().Where(n => n is XElement);
                if (nodes != null)
                {
                    foreach(var node in nodes)
                    {
                        result.Add(new ItemLimitsForProfileValue
                        {
                            ProfileValue = GetAttributeValue(node, ProfileValueKey),
                            MaxAmount = !string.IsNullOrEmpty(GetAttributeValue(node, MaxAmountKey)) ? int.Parse(GetAttributeValue(node, MaxAmountKey)) : 0
                        });
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the attribute's text, or an empty string when the attribute is absent or its
        /// value is empty.
        /// </summary>
        private string GetAttributeValue(XNode node, string atrName)
        {
            string attributeValue = "";
            XElement x = node as XElement;
            if (x.Attributes().Any(a => a.Name == atrName) && !string.IsNullOrEmpty(x.Attribute(atrName).Value))
            {
                attributeValue = x.Attribute(atrName).Value;
            }
            return attributeValue;
        }
    }
}
