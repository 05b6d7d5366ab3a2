/*
 * Computes an order-level discount for a transfer order by switching on the FSM type key of its
 * template. Calculate first makes sure the template is loaded, then gathers the order's family
 * (the related orders plus the order itself, minus those in states listed as skipped in settings)
 * and hands it to the method for that type. The level-based variants sum gross value as unit price
 * times amount and pick the configured level with the highest LevelFrom strictly below that sum.
 * FSM_4 and FSM_6 also narrow the levels to the institution's profile value, read from the dynamic
 * values service, and FSM_6 leaves discounted, free-piece and excluded-group lines out of the sum.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class GaltevanSKSummaryCalculator : BaseCalculator
    {
        /// <summary>
        /// Provides template loading and the lookup of the order's family in Calculate.
        /// </summary>
        protected IManageOrderService OrderService
        {
            get;
            set;
        }
        /// <summary>
        /// Used only by FSM_6, to read the product groups whose products are left out of the gross
        /// sum.
        /// </summary>
        protected IProductSearchService ProductSearchService
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the level tables, the skipped states and the settings object returned by
        /// ExportSettings.
        /// </summary>
        protected ISettingsProvider<GaltevanSKSettings> SettingsProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the per-institution profile values that FSM_4 and FSM_6 match against the
        /// profile value of each level.
        /// </summary>
        protected IMaintainDynamicValuesService DynamicValuesService { get; set; }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            if (order.Template == null)
            {
                // Without a template and without a template id, the order is returned unchanged
                // and base.Calculate is not run.
                if (order.TemplateId != System.Guid.Empty)
                {
                    // The order date is passed as a nullable date argument to the template lookup.
                    order.Template = this.OrderService.GetTemplate(order.TemplateId, true, true, false, false, false, new System.DateTime?(order.Date));
                }
                else
                {
                    return order;
                }
            }

            IList<TransferOrderDto> family = this.OrderService.GetOrderFamily(order.Id, true, false);

            if (family != null && family.Count > 0)
            {
                // The current order is appended so the family total includes it. This only happens
                // when the family is non-empty, so with no family the per-type methods sum this
                // order's items alone. If the order itself is in a skipped state, the filter below
                // removes it too.
                family.Add(order);
                family = family.Where(x => !SettingsProvider.Settings.SkippedStatesForCalculator.Contains(x.State.Id)).ToList();
            }

            // Keys with no case here change nothing before base.Calculate.
            switch (order.Template.FSMTypeKey)
            {
                case "FSM_1":
                    order = CalculateFsm1(order, family);
                    break;

                case "FSM_2":
                    order = CalculateFsm2(order);
                    break;

                case "FSM_3":
                    order = CalculateFsm3(order);
                    break;

                case "FSM_4":
                    order = CalculateFsm4(order, family);
                    break;
                case "FSM_5":
                    order = CalculateFsm5(order);
                    break;

                case "FSM_6":
                    order = CalculateFsm6(order, family);
                    break;

            }

            return base.Calculate(order);
        }

        protected virtual TransferOrderDto CalculateFsm1(TransferOrderDto order, IList<TransferOrderDto> family)
        {
            // Level rows apply when they name either this template id or this FSM type key.
            var c = SettingsProvider.Settings.DiscountByBruttoLevels
                             .Where(x => x.TemplateId == order.TemplateId || x.FSMTypeKey == order.Template.FSMTypeKey)
                             .ToList();

            order.CalculatorMessage = "Aktuálne obratové hranice:" + System.Environment.NewLine + string.Join(System.Environment.NewLine, c.Select(x => $"{x.LevelFrom:N2}€ ... {x.Discount:N0}%"));

            decimal localBruto;

            if (family != null && family.Count > 0)
            {
                localBruto = family.Sum(z => z.Items.Sum(x => x.UnitPrice * x.Amount));
            }
            else
            {
                localBruto = order.Items.Sum(x => x.UnitPrice * x.Amount);
            }

            // If no level lies strictly below the total, every line's DiscountNoleg and the
            // summary percentage are reset to zero.
            if (c == null || !c.Any(x => x.LevelFrom < localBruto))
            {
                foreach (var oi in order.Items)
                {
                    oi.DiscountNoleg = decimal.Zero;
                }
                order.SummaryTotalDiscountPercentage = decimal.Zero;
                return order;
            }

            // With levels 0→2%, 500→5% and 1000→8%, a total of 750 picks 500 and gives 5%. A total
            // of exactly 500 picks 0 and gives 2%, because the comparison is strict.
            var appliedMaxLevel = c.Where(x => x.LevelFrom < localBruto).Max(x => x.LevelFrom);

            // If two rows share the chosen LevelFrom, the first one in settings order wins.
            var discount = c.First(x => x.LevelFrom == appliedMaxLevel).Discount;

            foreach (var oi in order.Items)
            {
                // Unlike FSM_4 and FSM_6, this variant writes the discount onto each line as well
                // as the summary.
                oi.DiscountNoleg = discount;
            }
            order.SummaryTotalDiscountPercentage = discount;

            return order;
        }

        protected virtual TransferOrderDto CalculateFsm2(TransferOrderDto order)
        {
            // Drops zero-amount lines whose discount equals that of the template item matched by
            // item id or product id. ToList takes a snapshot first, so removing lines does not
            // disturb the enumeration.
            foreach (var i in order.Items.Where(i => i.Amount == 0 && i.Discount == order.Template.Items.FirstOrDefault(ti => ti.Id == i.ItemId || ti.ProductId == i.ProductId)?.Discount).ToList())
            {
                order.Items.Remove(i);
            }
            return order;
        }

        protected virtual TransferOrderDto CalculateFsm3(TransferOrderDto order)
        {
            return order;
        }

        protected virtual TransferOrderDto CalculateFsm4(TransferOrderDto order, IList<TransferOrderDto> family)
        {
            // Both fields are reset before any early return, so every exit without a match leaves
            // no discount.
            order.SummaryTotalDiscountPercentage = decimal.Zero;
            order.CalculatorMessage = null;

            var c = this.SettingsProvider.Settings.DiscountByBruttoLevelsAndProfiles
            .Where(x => x.TemplateId == order.TemplateId || x.FSMTypeKey == order.Template.FSMTypeKey)
            .ToList();

            decimal localBruto;

            if (!c.Any())
                return order;

            if (family != null && family.Count > 0)
            {
                localBruto = family.Sum(z => z.Items.Sum(x => x.UnitPrice * x.Amount));
            }
            else
            {
                localBruto = order.Items.Sum(x => x.UnitPrice * x.Amount);
            }

            // The profile id comes from the first matching row, and rows with any other profile id
            // are dropped when the rows are narrowed further down.
            var profileId = c.First().ProfileId;
            // Falls back to the nested institution's id when the id field is empty.
            var institutionId = order.InstitutionId == System.Guid.Empty && order.Institution != null ? order.Institution.Id : order.InstitutionId;
            var d = this.DynamicValuesService.GetValue(profileId, institutionId);

            // Only the first returned value is used as the institution's profile value.
            var profile = d.FirstOrDefault();

            if (profile == null)
            {
                // This is the only branch that reports a missing rating. FSM_6 returns silently in
                // the same case.
                order.CalculatorMessage = "Lekáreň nemá priradený žiadny rating";
                return order;
            }

            c = c.Where(x => x.ProfileId == profileId && x.ProfileValue == profile.Value).ToList();

            if (!c.Any())
                return order;

            order.CalculatorMessage = "Aktuálne obratové hranice:" + System.Environment.NewLine + string.Join(System.Environment.NewLine, c.Select(x => $"{x.LevelFrom:N2}€ ... {x.Discount:N0}%"));

            // The cast to decimal? makes Max return null on an empty set instead of throwing, so
            // the HasValue check takes the place of the Any guard used in FSM_1.
            var appliedMaxLevel = c.Where(x => x.LevelFrom < localBruto)
                            .Max(x => (decimal?)x.LevelFrom);

            if (!appliedMaxLevel.HasValue)
            {
                return order;
            }

            var levelDiscount = c.First(x => x.LevelFrom == appliedMaxLevel).Discount;

            order.SummaryTotalDiscountPercentage = levelDiscount;

            return order;
        }

        protected virtual TransferOrderDto CalculateFsm5(TransferOrderDto order)
        {
            return order;
        }

        protected virtual TransferOrderDto CalculateFsm6(TransferOrderDto order, IList<TransferOrderDto> family)
        {
            order.SummaryTotalDiscountPercentage = decimal.Zero;
            order.CalculatorMessage = null;

            var c = SettingsProvider.Settings.DiscountByBruttoLevelsAndProfiles
                      .Where(x => x.TemplateId == order.TemplateId || x.FSMTypeKey == order.Template.FSMTypeKey)
                      .ToList();

            if (!c.Any())
                return order;

            // Collects the ids of products in the excluded groups. The Select chain is deferred,
            // so each Contains call below enumerates it again.
            IEnumerable<System.Guid> rxProducts = this.ProductSearchService.GetProductGroupsByTypeKey(ProductGroupTypes.TO_ExcludedGroups.Key).SelectMany(x => (IEnumerable<ProductGroupItemDto>)x.Items).Select(x => x.Product.Id);

            decimal localBruto;

            if (family != null && family.Count > 0)
            {
                localBruto = family.Sum(z => z.Items.Where(x => x.Discount == decimal.Zero && x.FreePieces == decimal.Zero && !rxProducts.Contains(x.Product.Id)).Sum(x => x.UnitPrice * x.Amount));
            }
            else
            {
                localBruto = order.Items.Where(x => x.Discount == decimal.Zero && x.FreePieces == decimal.Zero && !rxProducts.Contains(x.Product.Id)).Sum(x => x.UnitPrice * x.Amount);
            }

            var profileId = c.First().ProfileId;
            var institutionId = order.InstitutionId == System.Guid.Empty && order.Institution != null ? order.Institution.Id : order.InstitutionId;
            var d = this.DynamicValuesService.GetValue(profileId, institutionId);

            var profile = d.FirstOrDefault();

            // Returns with no message, leaving CalculatorMessage null as it was reset above.
            if (profile == null)
            {

                return order;
            }

            c = c.Where(x => x.ProfileId == profileId && x.ProfileValue == profile.Value).ToList();

            if (!c.Any())
                return order;

            order.CalculatorMessage = "Aktuálne obratové hranice:" + System.Environment.NewLine + string.Join(System.Environment.NewLine, c.Select(x => $"{x.LevelFrom:N2}€ ... {x.Discount:N0}%"));

            var appliedMaxLevel = c.Where(x => x.LevelFrom < localBruto)
                               .Max(x => (decimal?)x.LevelFrom);

            if (!appliedMaxLevel.HasValue)
            {
                return order;
            }

            var levelDiscount = c.First(x => x.LevelFrom == appliedMaxLevel).Discount;

            order.SummaryTotalDiscountPercentage = levelDiscount;

            return order;
        }

        /// <summary>
        /// Returns the live settings instance from the provider.
        /// </summary>
        public override object ExportSettings()
        {
            return this.SettingsProvider.Settings;
        }
    }
}
