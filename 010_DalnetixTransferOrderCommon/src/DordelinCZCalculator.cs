/*
 * Reprices a transfer order's items from a production price list and an optional per-institution
 * price level. Calculate resolves the institution id, reads the institution's price level code and
 * filters the production prices once by the order date. Each item then has its discount fields
 * reset and its unit price and return price set from production prices. The price level overrides
 * the unit price only for configured templates. Items of FSM types listed in settings go through
 * CalculateRatio, then the base calculation and SpecialCalculation run on the whole order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class DordelinCZCalculator : BestRatioWithNoLegCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DordelinCZCalculator>();
        /// <summary>
        /// Profile whose per-institution value is a price level code, appended to "PRICELEVEL_" to
        /// find a price type.
        /// </summary>
        private static readonly Guid CenovaUrovenProfileId = new Guid("a27538ed-f59b-4305-b8db-eb1befeacf17");

        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

        /// <summary>
        /// Template ids for which the price level applies. It is read without a null check whenever
        /// a price-level list was found, so it must be set then.
        /// </summary>
        public List<Guid> CenovaUrovenJenomProSablony { get; set; }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            Log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                order.Id, order.Institution?.Name, order.Date.ToString(), order.DistributorName));

            // Without an institution object or id there is no key for the lookup, so the order is
            // returned unchanged.
            if (order.Institution == null && order.InstitutionId == Guid.Empty)
            {
                return order;
            }

            if (order.InstitutionId == Guid.Empty)
            {
                order.InstitutionId = order.Institution.Id;
            }

            var cenik = MaintainDynamicValuesService.GetValue(CenovaUrovenProfileId, order.InstitutionId);
            IList<ProductPriceDto> priceCenik = null;
            if (cenik != null && cenik.Count > 0 && !String.IsNullOrEmpty(cenik[0].Value))
            {
                // Unlike the price level in BelsatraCZCalculator, there is no institution type
                // exclusion here; only the existence of the price type is checked.
                if (ProductPriceTypes.ET.Any(x => x.Key == "PRICELEVEL_" + cenik[0].Value))
                {
                    var priceLevel = ProductPriceTypes.ET["PRICELEVEL_" + cenik[0].Value];
                    priceCenik = ProductPrices.ET[new ProductPricesKey(priceLevel.Id)];
                }
            }

            // Filtered once, before the loop, against each entry's ValidFrom and ValidTo using the
            // order date.
            var productionPrice = ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id)].IsDateValidInclusive(_ => order.Date,
                pp => pp.ValidFrom, pp => pp.ValidTo).ToList();
            foreach (var oi in order.Items)
            {
                oi.Discount = 0m;
                oi.StoredDiscount = null;
                oi.DistributorActionCode = "";
                oi.DistributorActionCode2 = "";
                oi.SalesDiscountId2 = null;

                // Matches on oi.Product.Id, so Product must be loaded. With no matching entry the
                // item keeps its current UnitPrice.
                oi.UnitPrice = productionPrice.FirstOrDefault(pp=> pp.ProductId == oi.Product.Id)?.Price ?? oi.UnitPrice;
                // ReturnPrice is copied before the price-level override, so it keeps the
                // production price even when UnitPrice changes below.
                oi.ReturnPrice = oi.UnitPrice;

                if (priceCenik != null)
                {
                    // Takes the id from the loaded Template when present, otherwise from
                    // TemplateId.
                    if (CenovaUrovenJenomProSablony.Contains(order.Template?.Id ?? order.TemplateId))
                    {
                        var productPrice = priceCenik.FirstOrDefault(x => x.ProductId == oi.ProductId && x.ValidFrom <= order.Date.Date && x.ValidTo >= order.Date.Date);
                        if (productPrice != null)
                        {
                            oi.UnitPrice = productPrice.Price;
                        }
                    }
                }

                if (SettingsProvider.Settings.FSMtypes != null)
                {
                    // With no Template the compared id is null, no setting matches and the item
                    // skips CalculateRatio.
                    if (SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template?.FSMType.Id))
                    {
                        var fsmType = SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template?.FSMType.Id);
                        CalculateRatio(oi, order, fsmType.CalculateBestRatio);
                    }
                }
            }

            // Runs after every item is repriced in the loop above.
            base.Calculate(order);
            SpecialCalculation(order);

            return order;
        }
    }
}
