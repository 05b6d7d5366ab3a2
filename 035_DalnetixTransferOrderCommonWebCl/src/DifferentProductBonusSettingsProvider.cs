/*
 * Turns a module setting's XML into DifferentProductBonusSettings. Product discounts become
 * ProductBonus entries and price discounts become PriceBonus entries, and both pass through
 * PopulateBase for the free product, the validity window, the distributor, template and
 * pharmacy-chain filters. An item that lacks paid-product is skipped. Any other missing required
 * attribute or bad value throws, so one malformed item fails the whole parse.
 */
using Dalnetix.Common.Business.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class DifferentProductBonusSettingsProvider : BaseSettingsProvider<DifferentProductBonusSettings>
    {
        public override DifferentProductBonusSettings ParseSettings(Dalnetix.Common.Domain.ModuleSetting ms)
        {
            DifferentProductBonusSettings settings = new DifferentProductBonusSettings();

            // A product-discount item without paid-product is skipped silently. Once paid-product
            // is present, paid-amount is required, and int.Parse throws if it is missing or not an
            // integer.
            foreach (var item in GetItems(ms.Data.Root, "product-discount"))
            {
                string val = GetAttribute(item, "paid-product");
                if (string.IsNullOrEmpty(val))
                    continue;

                DifferentProductBonusSettings.ProductBonus bonus = new DifferentProductBonusSettings.ProductBonus()
                {
                    PaidProductId = new Guid(val),
                    PaidAmount = int.Parse(GetAttribute(item, "paid-amount"), CultureInfo.InvariantCulture)
                };
                PopulateBase(item, bonus);

                settings.ProductBonuses.Add(bonus);
            }

            foreach (var item in GetItems(ms.Data.Root, "price-discount"))
            {
                DifferentProductBonusSettings.PriceBonus bonus = new DifferentProductBonusSettings.PriceBonus();

                var el = item.Element("paid-products");
                // Ids are collected from id elements at any depth under paid-products. Without
                // that element the list is empty, not null.
                bonus.PaidProducts = el != null ? el.Descendants("id").Select(x => new Guid(x.Value)).ToList() : new List<Guid>();

                // min-price is required and read with the invariant culture, so "12.50" parses as
                // 12.5 whatever the server's locale.
                bonus.MinPrice = decimal.Parse(GetAttribute(item, "min-price"), CultureInfo.InvariantCulture);
                PopulateBase(item, bonus);

                settings.PriceBonuses.Add(bonus);
            }

            // chain-profile is optional, and when it is absent ChainProfileId is left as the
            // constructor set it.
            var chain = GetAttribute(ms.Data.Root, "chain-profile");
            if (chain != null)
            {
                settings.ChainProfileId = new Guid(chain);
            }

            return settings;
        }

        private static void PopulateBase(XElement item, DifferentProductBonusSettings.BaseBonus bonus)
        {
            // free-product and free-amount are required on every item. A missing attribute passes
            // null to the Guid constructor or to int.Parse, which throws.
            bonus.FreeProductId = new Guid(GetAttribute(item, "free-product"));
            bonus.FreeAmount = int.Parse(GetAttribute(item, "free-amount"), CultureInfo.InvariantCulture);

            var val = GetAttribute(item, "valid-from");
            if (!string.IsNullOrEmpty(val))
            {
                bonus.ValidFrom = DateTime.Parse(val, CultureInfo.InvariantCulture);
            }

            val = GetAttribute(item, "valid-to");
            if (!string.IsNullOrEmpty(val))
            {
                bonus.ValidTo = DateTime.Parse(val, CultureInfo.InvariantCulture);
            }

            var dist = item.Element("allowed-distributors");
            bonus.AllowedDistributors = dist != null ? dist.Descendants("id").Select(x => new Guid(x.Value)).ToList() : new List<Guid>();

            var templates = item.Element("allowed-templates");
            bonus.AllowedTemplates = templates != null ? templates.Descendants("id").Select(x => new Guid(x.Value)).ToList() : new List<Guid>();

            var allowed = item.Element("allowed-chains");
            // Pharmacy chains are kept as the text of key elements, not parsed as Guids.
            bonus.AllowedPharmacyChains = allowed != null ? allowed.Descendants("key").Select(x => x.Value).ToList() : new List<string>();

            var revoked = item.Element("revoked-chains");
            bonus.RevokedPharmacyChains = revoked != null ? revoked.Descendants("key").Select(x => x.Value).ToList() : new List<string>();

            // An item may list allowed chains or revoked chains but not both, and having both
            // aborts the whole parse.
            if (bonus.AllowedPharmacyChains.Any() && bonus.RevokedPharmacyChains.Any())
            {
                throw new Exception("There are allowed and revoked parmacy chains mixed at one discount definition");
            }
        }

        private static IEnumerable<XElement> GetItems(XElement root, string group)
        {
            var item = root.Element(group);
            // Every item element at any depth under the group counts, and a missing group yields
            // an empty sequence.
            return item != null ? item.Descendants("item") : new XElement[0];
        }

        private static string GetAttribute(XElement item, string key)
        {
            // Returns null when the attribute is absent, which the callers test for optional
            // values.
            return item.Attribute(key)?.Value;
        }
    }
}
