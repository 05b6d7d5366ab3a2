/*
 * Chooses and caches the product price list for an institution and an order template. The dynamic
 * value read for the institution under PriceLevelProfileId is tried first, then a special price
 * level for templates whose name starts with EST, then the production price list as the fallback.
 * Each result is cached under a key built from both ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.PriceList;

namespace Dalnetix.TOrder.Service.PriceList
{
    /// <summary>
    /// Třída poskytující ceníky pro konkrétní klíč a cenovou úroveň definovanou v DF nebo šabloně
    /// </summary>
    public class BelsatraCZPriceListProvider : IPriceListProvider
    {
        public IMaintainDynamicValuesService MaintainDynamicValuesService
        {
            get;
            set;
        }

        public Guid PriceLevelProfileId
        {
            get;
            set;
        }

        public Guid SelsanixPriceLevelId
        {
            get;
            set;
        }

        public ICacheService CacheService
        {
            get;
            set;
        }

        public IList<ProductPriceDto> GetPriceList(Guid? institutionId, TransferOrderTemplateDto template)
        {
            // A null institution id yields an empty segment, so all calls without an institution
            // share one entry per template.
            var key = $"PriceList_{institutionId}_{template.Id}";
            return CacheService.GetOrCreate(key,
                () =>
                {
                    IList<ProductPriceDto> rv = null;
                    // pokud je instituce a DF definována, že se jedná o některou ex PL, načíst daný
                    // V DF je uložen pouze název.
                    var priceListType =
                        MaintainDynamicValuesService.GetValue(PriceLevelProfileId, institutionId);
                    // Only the first dynamic value counts; a missing or empty one skips straight
                    // to the template checks.
                    if (priceListType != null && priceListType.Count > 0 &&
                        !string.IsNullOrEmpty(priceListType[0].Value))
                    {
                        // The literal "3" selects the production price list with the key flag set
                        // to true, unlike the fallback further down, which passes false.
                        if (priceListType[0].Value == "3")
                        {
                            rv = ProductPrices.ET[
                                new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, true)];
                            return rv;
                        }

                        // Any other value becomes a price type key, for example 2 becomes
                        // PRICELEVEL_2; a key absent from ProductPriceTypes.ET falls through to
                        // the checks below instead of throwing.
                        var priceLevel = "PRICELEVEL_" + priceListType[0].Value;
                        if (ProductPriceTypes.ET.Any(x => x.Key == priceLevel))
                        {
                            var expliType = ProductPriceTypes.ET[priceLevel];

                            rv = ProductPrices.ET[new ProductPricesKey(expliType.Id)];
                            return rv;
                        }
                    }

                    // Speciální cenová úroveň pro šablony EST
                    if (template.Name.StartsWith("EST"))
                    {
                        // An unset SelsanixPriceLevelId disables the EST branch, sending such
                        // templates to the production fallback.
                        if (SelsanixPriceLevelId != default(Guid))
                        {
                            rv = ProductPrices.ET[
                                new ProductPricesKey(SelsanixPriceLevelId, false)];
                            return rv;
                        }
                    }

                    // Without a production price type the result stays null.
                    if (ProductPriceTypes.ProductionPrice != null)
                    {
                        rv = ProductPrices.ET[
                            new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, false)];
                    }

                    return rv;
                }
                , DateTimeOffset.Now.AddMinutes(30)); // krátká cache je na scénář chybné editace hodnoty
        }
    }
}
