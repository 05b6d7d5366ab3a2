/*
 * Reads product ratio rules from a module setting's XML into a DifferentProductsRatioSettings.
 * ParseSettings walks each item element that GetItems finds under the product-ratios group. It
 * reads the paid and free product ids from child elements, and the ratios and message from
 * attributes through GetAttribute. It appends one ratio entry per item, in document order.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class DifferentProductsRatioSettingsProvider : BaseSettingsProvider<DifferentProductsRatioSettings>
    {
        #region ISettingsProvider<DifferentProductsRatioSettings> Members

        public override DifferentProductsRatioSettings ParseSettings(ModuleSetting ms)
        {
            var settings = new DifferentProductsRatioSettings();
            var root = ms.Data.Root;

            // An absent product-ratios element yields an empty sequence, so the result then holds
            // an empty list rather than failing.
            var productRatios = GetItems(root, "product-ratios");
            foreach (var item in productRatios)
            {
                var paidProdsXml = item.Element("paid-products");
                var freeProdsXml = item.Element("free-products");

                // Ids come from id elements at any depth below paid-products or free-products, and
                // a missing container gives an empty list. A missing ratio attribute reaches
                // int.Parse as null and throws; paid-ratio="2" with free-ratio="1" gives
                // PaidProductsRatio 2 and FreeProductsRatio 1.
                var ratio = new DifferentProductsRatioSettings.DifferentProductsRatio
                {
                    PaidProducts = paidProdsXml != null ? paidProdsXml.Descendants("id").Select(x => new Guid(x.Value)).ToList() : new List<Guid>(),
                    FreeProducts = freeProdsXml != null ? freeProdsXml.Descendants("id").Select(x => new Guid(x.Value)).ToList() : new List<Guid>(),
                    PaidProductsRatio = int.Parse(GetAttribute(item, "paid-ratio"), System.Globalization.CultureInfo.InvariantCulture),
                    FreeProductsRatio = int.Parse(GetAttribute(item, "free-ratio"), System.Globalization.CultureInfo.InvariantCulture),
                    ValidationMessage = GetAttribute(item, "validation-message")
                };
                settings.List.Add(ratio);
            }

            return settings;
        }

        private static IEnumerable<XElement> GetItems(XElement root, string group)
        {
            var itemsGroup = root.Element(group);

            if (itemsGroup == null)
            {
                return new XElement[] { };
            }

            // Descendants rather than Elements, so item elements nested deeper under the group are
            // picked up too.
            return itemsGroup.Descendants("item");
        }

        private static string GetAttribute(XElement item, string key)
        {
            return item.Attribute(key)?.Value;
        }

        #endregion
    }
}
