/*
 * Calculates Velnevan CZ transfer-order discounts. It prefers a flat discount chosen from brutto
 * levels and falls back to the inherited best-ratio calculation. Calculate sums the gross value of
 * the items flagged for the financial bonus and picks the first level that matches the template
 * and that sum. On a match it prices every item from that level; otherwise the base calculation
 * runs, unless the template type key equals TO_FSMTYPE_PRICE_STG. AfterCalculate then checks
 * initialization and may run the special calculation for the template's FSMType.
 */
using System;
using System.Linq;
using Welvolor.Notification;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Globalization;
using Dalnetix.Product.Service.Contract;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Kalkulace DevTo slev pro Velnevan CZ
    /// </summary>
    public class VelnevanCZCalculator : BestRatioCalculator
    {
        private static readonly ILogger log = Log.ForContext<VelnevanCZCalculator>();

        /// <summary>
        /// Source of the brutto levels used by Calculate. It is separate from the inherited
        /// SettingsProvider, which AfterCalculate reads.
        /// </summary>
        public ISettingsProvider<DiscountByLevelSettings> LevelsSettingsProvider { get; set; }

        public override object ExportSettings()
        {
            // Both providers are combined into one anonymous object, and its property names,
            // BestRation included, are what readers of the export see.
            return new
            {
                GenerateSalesDiscounts = this.LevelsSettingsProvider.Settings.DiscountByBruttoLevels,
                BestRation = this.SettingsProvider.Settings
            };
        }


        /// <summary>
        /// Spočítá předběžnou cenu
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                // The method returns before logging and before AfterCalculate, so an order without
                // an institution comes back entirely unchanged.
                if (order.Institution == null)
                {
                    return order;
                }
                log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                        order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName));

                // Both discount fields are cleared on every item, flagged or not, so values from
                // an earlier run cannot carry into this one.
                foreach (var item in order.Items)
                {
                    item.DiscountNoleg = 0;
                    item.StoredDiscount = 0;
                }


                // Only flagged items count: flagged items of 2 × 100 and 3 × 50 plus an unflagged
                // 1 × 1000 give a brutto of 350.
                var bruttoForCalculations = order.Items.Where(p => p.UseInFinancialBonus).Sum(p => p.Amount * p.UnitPrice);

                // Either the type key or the template id may match. Bounds are inclusive, and a
                // null LevelTo leaves the level open upward. When levels overlap, the first in
                // list order wins: with levels 0–350 and 350–1000, a brutto of 350 takes the
                // first.
                var settings = this.LevelsSettingsProvider.Settings.DiscountByBruttoLevels.FirstOrDefault(p => (p.FSMTypeKey == order.Template.FSMTypeKey || p.TemplateId == order.Template.Id) && p.LevelFrom <= bruttoForCalculations
                    && (p.LevelTo == null || p.LevelTo >= bruttoForCalculations));

                if (settings != null)
                {
                    var discount = settings.Discount;
                    log.Verbose(string.Format("---- Calculated discount by brutto levels: {0} because of brutto = {1}", settings.Discount, bruttoForCalculations));

                    foreach (var item in order.Items.Where(x => x.UseInFinancialBonus))
                    {
                        // Unflagged items keep whatever Discount they already had; only flagged
                        // items take the level's value.
                        item.Discount = discount;
                    }
                    log.Verbose(string.Format("---- Setting maximal discount: {0}", discount));

                    if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty)
                    {
                        // The number comes from the id's hash, so a hash of 12345 becomes
                        // 000000012345. An int prints in at most eleven characters with its sign,
                        // so the padded string always has twelve and Substring never truncates.
                        order.OrderNumber = order.Id.GetHashCode().ToString(CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0, 12);
                    }
                    foreach (var item in order.Items)
                    {
                        // Discount is a percentage: a UnitPrice of 200 with a Discount of 15 gives
                        // 200 × 0.85 = 170.
                        item.Price = item.UnitPrice * (1 - (item.Discount / 100));
                        item.TotalPieces = item.Amount + item.FreePieces;
                        item.BruttoPrice = item.UnitPrice * item.Amount;
                    }
                    // Maximal discount is forced to zero on this path, replacing any earlier
                    // value.
                    order.MaximalDiscount = 0;
                    log.Verbose(string.Format("---- Setting maximal discount: {0}", 0));
                    // TotalPrice sums BruttoPrice, the undiscounted UnitPrice × Amount, so the
                    // level discount shows in each item's Price but not in this total.
                    order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
                }
                else if(order.Template.FSMTypeKey != "TO_FSMTYPE_PRICE_STG")
                {
                    order = base.Calculate(order);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing here skips AfterCalculate, so a failed calculation never reaches the
                // special-calculation step.
                log.Verbose(ex, ex.Message);
                throw;
            }

            // This runs after both the level path and the base path.
            AfterCalculate(order);

            return order;
        }


        protected override void AfterCalculate(TransferOrderDto order)
        {
            base.AfterCalculate(order);
            // The check comes after base.AfterCalculate, so the base step has already run when
            // NotInitializedException is raised.
            if (!this.m_init)
            {
                throw new NotInitializedException();
            }
            // Template.FSMType must be non-null here. A null FSMtypes list skips the special
            // calculation, and otherwise only the first entry with the matching id decides.
            if (this.SettingsProvider.Settings.FSMtypes != null && this.SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) && this.SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).SaveCalculatedDiscount)
            {
                SpecialCalculation(order, null);
            }
        }
    }
}
