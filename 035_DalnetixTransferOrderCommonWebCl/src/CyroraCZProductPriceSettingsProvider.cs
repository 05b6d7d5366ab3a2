/*
 * Turns a module setting's XML into CyroraCZProductPriceSettings, with one discount record for
 * each element found under the discounted-prices-for-institution-distributor-product-fsm element.
 * ParseSettings finds that container on ms.Data and maps each element in it through
 * CreatePriceSetting, which reads the record's attributes and puts defaults in for most missing
 * ones. The mapping stays a lazy LINQ query. Attribute parsing therefore runs, and any parse
 * exception surfaces, only when the resulting sequence is enumerated, and it runs again on every
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class CyroraCZProductPriceSettingsProvider : BaseSettingsProvider<CyroraCZProductPriceSettings>
    {
        public override CyroraCZProductPriceSettings ParseSettings(ModuleSetting ms)
        {
            var parsedSetting = new CyroraCZProductPriceSettings();

            var discountedPricesForInstitutionDistributorProductFSM = ms.Data.Element("discounted-prices-for-institution-distributor-product-fsm");

            // DescendantNodes picks up elements at every depth, so an element nested inside a
            // record would become a record of its own; when the container is absent, an empty list
            // is assigned instead.
            parsedSetting.DiscountOnPriceByDistributorProductAndPharmacies = discountedPricesForInstitutionDistributorProductFSM != null ? discountedPricesForInstitutionDistributorProductFSM.DescendantNodes().Where(n => n is XElement)
                .Cast<XElement>()
                .Select(CreatePriceSetting) : new List<DiscountOnPriceByDistributorProductAndPharmacy>();
            return parsedSetting;
        }

        private DiscountOnPriceByDistributorProductAndPharmacy CreatePriceSetting(XElement keyEl)
        {
            // A missing, empty or unparseable valid-from leaves DateTime.MinValue, and a missing
            // or bad valid-to leaves DateTime.MaxValue, so the range stays open on that side; both
            // dates are read with invariant culture.
            var parsedValidFrom = DateTime.MinValue;
            if (keyEl.Attributes().Any(p => p.Name == "valid-from") && !string.IsNullOrEmpty(keyEl.Attribute("valid-from").Value) && DateTime.TryParse(keyEl.Attribute("valid-from").Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var validFrom))
                parsedValidFrom = validFrom;

            var parsedValidTo = DateTime.MaxValue;
            if (keyEl.Attributes().Any(p => p.Name == "valid-to") && !string.IsNullOrEmpty(keyEl.Attribute("valid-to").Value) && DateTime.TryParse(keyEl.Attribute("valid-to").Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var validTo))
                parsedValidTo = validTo;

            // Decimal attributes fall back to zero when missing or empty and are read with
            // invariant culture, so "12.5" reads as 12.5 on any server. The Guid attributes are
            // parsed whenever they are present, so an empty or malformed distributor or product
            // throws FormatException rather than defaulting to Guid.Empty.
            return new DiscountOnPriceByDistributorProductAndPharmacy()
            {
                PercentageDiscount = keyEl.Attributes().Any(p => p.Name == "percentage-discount") && !string.IsNullOrEmpty(keyEl.Attribute("percentage-discount").Value) ? decimal.Parse(keyEl.Attribute("percentage-discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                DiscountedPrice = keyEl.Attributes().Any(p => p.Name == "discounted-price") && !string.IsNullOrEmpty(keyEl.Attribute("discounted-price").Value) ? decimal.Parse(keyEl.Attribute("discounted-price").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                InstitutionCode = keyEl.Attributes().Any(p => p.Name == "institution-code") ? keyEl.Attribute("institution-code").Value : "",
                DistributorId = keyEl.Attributes().Any(p => p.Name == "distributor") ? Guid.Parse(keyEl.Attribute("distributor").Value) : Guid.Empty,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                ProductId = keyEl.Attributes().Any(p => p.Name == "product") ? Guid.Parse(keyEl.Attribute("product").Value) : Guid.Empty,
                ValidFrom = parsedValidFrom,
                ValidTo = parsedValidTo
            };
        }
    }
}
