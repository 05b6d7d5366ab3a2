/*
 * Recalculates item prices and discounts of a transfer order from per-institution dynamic values
 * and price lists. Calculate first resolves the institution id and may fill in a distributor. It
 * stops early for FSM types that get no discount. Otherwise it resets each item's discount fields
 * and sets its unit price from the Estaderm list and the institution's price level, or gives a
 * flat percentage when no price level applies. Items then get either a cash discount from a
 * selected offer or the best-ratio pass, before the base calculation and SpecialCalculation run.
 * ApplyDiscountOnItem writes a chosen special offer onto an item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class BelsatraCZCalculator : BestRatioCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BelsatraCZCalculator>();
        /// <summary>
        /// Profile whose per-institution value is a price level code, looked up as the price type
        /// key "PRICELEVEL_" plus that value.
        /// </summary>
        private static readonly Guid CenovaUrovenProfileId = new Guid("5EF7B2B1-0033-48D4-A815-9CF019E7EFDA");
        /// <summary>
        /// Profile whose per-institution value is a flat discount percentage.
        /// </summary>
        private static readonly Guid SlevaProfileId = new Guid("EB17AFC7-3410-4D9D-A9BF-3FAD99B647A1");
        /// <summary>
        /// Price type key of the list used for templates whose name starts with "EST".
        /// </summary>
        private static readonly Guid EstadermCenovaUrnovenId = new Guid("4BD3457B-D4FC-4782-BC8C-413A589C5C67");

        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
        public bool DontUseEstaderm { get; set; }
        public List<string> FSMTypesWithNoDiscount { get; set; }
        /// <summary>
        /// Only read when an order has no distributor, and Contains is then called on it without a
        /// null check, so it must be set in that case.
        /// </summary>
        public List<string> FSMTypesAutoFillDistributor { get; set; }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            Log.Verbose("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                order.Id, order.Institution?.Name, order.Date.ToString(), order.DistributorName);

            // With neither an institution object nor an id there is nothing to look up, so the
            // order is returned untouched.
            if (order.Institution == null && order.InstitutionId == Guid.Empty)
            {
                return order;
            }

            if (order.InstitutionId == Guid.Empty)
            {
                // Copies the id so both dynamic-value lookups below have a key.
                order.InstitutionId = order.Institution.Id;
            }

            if (order.DistributorId == null && FSMTypesAutoFillDistributor.Contains(order.Template.FSMTypeKey))
            {
                order.DistributorId = new Guid("191781E6-9B6C-46B3-AB7D-2032FB959824");
            }

            // This return comes before the item fields are reset, so orders of these FSM types
            // keep their existing prices and discounts.
            if (FSMTypesWithNoDiscount != null && FSMTypesWithNoDiscount.Contains(order.Template.FSMTypeKey))
            {
                return order;
            }

            var slevaKCZ = MaintainDynamicValuesService.GetValue(SlevaProfileId, order.InstitutionId);
            decimal? discountPercent = null;
            if (slevaKCZ != null && slevaKCZ.Count > 0 && !String.IsNullOrEmpty(slevaKCZ[0].Value))
            {
                // Only the first value is used, and a comma is accepted as the decimal separator:
                // "12,5" parses to 12.5. A non-numeric value makes decimal.Parse throw.
                discountPercent = decimal.Parse(slevaKCZ[0].Value.Replace(",", "."), CultureInfo.InvariantCulture);
            }

            var cenik = MaintainDynamicValuesService.GetValue(CenovaUrovenProfileId, order.InstitutionId);
            IList<ProductPriceDto> PriceCenik = null;
            if (cenik != null && cenik.Count > 0 && !String.IsNullOrEmpty(cenik[0].Value))
            {
                // The level applies only if a price type for it exists and the institution type
                // key is not "Jiné". A null Institution or type also passes this check. For
                // example, the value "3" selects "PRICELEVEL_3".
                if (order.Institution?.InstitutionType?.Key != "Jiné" && ProductPriceTypes.ET.Any(x => x.Key == "PRICELEVEL_" + cenik[0].Value))
                {
                    var priceLevel = ProductPriceTypes.ET["PRICELEVEL_" + cenik[0].Value];
                    PriceCenik = ProductPrices.ET[new ProductPricesKey(priceLevel.Id)];
                }
            }

            var EstadermPrice = ProductPrices.ET[new ProductPricesKey(EstadermCenovaUrnovenId)];

            foreach (var oi in order.Items)
            {
                // Clears the results of any earlier calculation so they do not carry over into
                // this one.
                oi.Discount = 0m;
                oi.StoredDiscount = null;
                oi.DistributorActionCode = "";
                oi.DistributorActionCode2 = "";
                oi.SalesDiscountId2 = null;

                // The Estaderm price is set first, so a price-level match below overwrites it.
                if (order.Template.Name.StartsWith("EST") && !DontUseEstaderm)
                {
                    var productPrice = EstadermPrice.FirstOrDefault(x => x.ProductId == oi.ProductId && x.ValidFrom <= order.Date.Date && x.ValidTo >= order.Date.Date);
                    if (productPrice != null)
                    {
                        oi.UnitPrice = productPrice.Price;
                    }
                }

                if (PriceCenik != null)
                {
                    // A price counts only if the order's date part falls within
                    // ValidFrom..ValidTo, both ends inclusive. If no entry matches, the current
                    // UnitPrice is kept.
                    var productPrice = PriceCenik.FirstOrDefault(x => x.ProductId == oi.ProductId && x.ValidFrom <= order.Date.Date && x.ValidTo >= order.Date.Date);
                    if (productPrice != null)
                    {
                        oi.UnitPrice = productPrice.Price;
                    }
                }
                else if (discountPercent != null)
                {
                    // The flat percentage is used only when no price-level list was found, and
                    // only on items with positive Amount or FreePieces. A product missing from a
                    // found list gets no percentage.
                    if (oi.Amount > 0 || oi.FreePieces > 0)
                        oi.Discount = discountPercent.Value;
                }

                // For this FSM type (any letter case) the percentage is cleared and a cash
                // discount is used instead. For example, Amount 4 with an offer price of 25 gives
                // 100. If the offer or its price is missing, the discount is 0. Without a selected
                // offer, CashDiscount is left as it was.
                if (order.Template.FSMTypeKey.Equals("FSM_DOPORUCENKY", StringComparison.InvariantCultureIgnoreCase))
                {
                    oi.Discount = 0;
                    var selectedDiscountId = oi.SalesDiscountId;
                    if (selectedDiscountId != null)
                    {
                        var selectedDiscount = oi.SpecialOffers?.FirstOrDefault(x => x.Id == selectedDiscountId.Value);
                        oi.CashDiscount = oi.Amount * selectedDiscount?.Price ?? 0;
                    }
                }
                else
                {
                    if (SettingsProvider.Settings.FSMtypes != null)
                    {
                        // Only FSM types listed in settings take part; their CalculateBestRatio
                        // flag is passed on.
                        if (SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id))
                        {
                            var fsmType = SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id);
                            // Every item of the order goes through CalculateRatio here, on each
                            // pass of the outer loop.
                            foreach (var item in order.Items)
                            {
                                CalculateRatio(item, order, fsmType.CalculateBestRatio);
                            }
                        }
                    }
                }
            }

            // Runs only after every item's price and discount fields are set above;
            // SpecialCalculation comes last.
            base.Calculate(order);
            SpecialCalculation(order);


            return order;
        }

        /// <summary>
        /// Records the offer id and distributor code, and stores Percentage (0 when null) in
        /// DiscountNoleg. The unit price is replaced only when the offer has a price that is
        /// non-zero, or zero with AcceptZeroPrice set.
        /// </summary>
        public override void ApplyDiscountOnItem(TransferOrderItemDto item, SpecialOfferDetailDto sd, decimal? freePieces)
        {
            item.SalesDiscountId = sd.Id;
            item.DistributorActionCode = sd.DistributorCode;
            item.DiscountNoleg = sd.Percentage ?? 0;
            if (sd.Price != null && (sd.Price != 0 || AcceptZeroPrice))
            {
                item.UnitPrice = sd.Price.Value;
            }
        }
    }
}
