/*
 * Grants free pieces from two kinds of configured bonus: product bonuses, earned by ordering
 * enough of one paid product, and price bonuses, earned by the value of a set of paid products.
 * Bonuses are filtered by date, distributor, template and pharmacy chain. They are then granted
 * through AppendDiscount, which raises FreePieces on an existing order item or takes the item from
 * the order template.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.TransferOrder.Common
{
    public class DifferentProductBonusCalculator : BaseCalculator
    {
        public ISettingsProvider<DifferentProductBonusSettings> ProductBonusProvider { get; set; }
        public ISettingsProvider<List<DFItemValueDto>> PharmacyChainsProvider { get; set; }
        /// <summary>
        /// For these FSM type keys the order is returned unchanged, without even running the base
        /// calculation.
        /// </summary>
        public List<string> NotAppliedOnFSMTypeKey { get; set; }
       

        public override object ExportSettings()
        {
            return new { ProductBonusSettings = ProductBonusProvider.Settings, PharmacyChains = PharmacyChainsProvider.Settings };
        }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            if (NotAppliedOnFSMTypeKey != null && NotAppliedOnFSMTypeKey.Contains(order.Template.FSMTypeKey)) return order;

            // Zeroing first keeps repeated runs from piling up, since AppendDiscount adds to
            // FreePieces.
            foreach (var i in order.Items)
            {
                i.FreePieces = 0;
            }

            base.Calculate(order);

            if (order.DistributorId == null) return order;

            // The shipping date, when present, decides validity; both date bounds are inclusive.
            var date = order.ShippingDate ?? order.Date;

            // The distributor must be in the bonus's allowed list. The template list must be empty
            // or hold the order's template. At least one paid product must be on the order.
            var priceBonuses = ProductBonusProvider.Settings.PriceBonuses.Where(b =>
                (!b.ValidFrom.HasValue || b.ValidFrom.Value <= date) &&
                (!b.ValidTo.HasValue || b.ValidTo.Value >= date) &&
                (!order.DistributorId.HasValue || b.AllowedDistributors.Contains(order.DistributorId.Value)) &&
                (!b.AllowedTemplates.Any() || b.AllowedTemplates.Contains(order.TemplateId)) &&
                b.PaidProducts.Any(id => order.Items.Any(i => i.ProductId == id))
            ).ToList();

            var productBonus = ProductBonusProvider.Settings.ProductBonuses.Where(b =>
                (!b.ValidFrom.HasValue || b.ValidFrom.Value <= date) &&
                (!b.ValidTo.HasValue || b.ValidTo.Value >= date) &&
                (!order.DistributorId.HasValue || b.AllowedDistributors.Contains(order.DistributorId.Value)) &&
                (!b.AllowedTemplates.Any() || b.AllowedTemplates.Contains(order.TemplateId)) &&
                order.Items.Any(i => i.ProductId == b.PaidProductId && i.Amount >= b.PaidAmount)
            ).ToList();

            if (!priceBonuses.Any() && !productBonus.Any()) return order;

            // The first chain entry linked to the order's institution holds '|'-separated chain
            // names.
            var chain = PharmacyChainsProvider.Settings.Where(p => p.RelatedObject == order.InstitutionId).FirstOrDefault();

            if (chain == null || string.IsNullOrEmpty(chain.Value))
            {
                productBonus = productBonus.Where(b => !b.AllowedPharmacyChains.Any()).ToList();
                priceBonuses = priceBonuses.Where(b => !b.AllowedPharmacyChains.Any()).ToList();
            }
            else
            {
                var chains = chain.Value.Split('|').ToList();
                // A bonus is kept if an allowed chain matches, or if it is unrestricted and none
                // of the chains is revoked; e.g. chains "A|B" drop an unrestricted bonus revoking
                // "B".
                productBonus = productBonus.Where(b => (b.AllowedPharmacyChains.Any() && b.AllowedPharmacyChains.Intersect(chains).Any()) || (!b.AllowedPharmacyChains.Any() && !b.RevokedPharmacyChains.Intersect(chains).Any())).ToList();
                priceBonuses = priceBonuses.Where(b => (b.AllowedPharmacyChains.Any() && b.AllowedPharmacyChains.Intersect(chains).Any()) || (!b.AllowedPharmacyChains.Any() && !b.RevokedPharmacyChains.Intersect(chains).Any())).ToList();
            }


            if (!priceBonuses.Any() && !productBonus.Any()) return order;

            var newItems = new List<TransferOrderItemDto>();
            foreach (var item in order.Items)
            {
                // Picks this product's bonus that grants the most pieces: FreeAmount times the
                // whole multiples of PaidAmount. For example, amount 25, paid 10 and free 2 give 2
                // × 2 = 4.
                var productBonusDiscount = productBonus.Where(pb => pb.PaidProductId == item.ProductId).OrderByDescending(pb => pb.FreeAmount * ((int)item.Amount / pb.PaidAmount)).FirstOrDefault();
                if (productBonusDiscount != null)
                {
                    // Template items are collected and added after the loop, so order.Items is not
                    // changed while it is being enumerated.
                    var discountItem = AppendDiscount(order, productBonusDiscount.FreeProductId, productBonusDiscount.FreeAmount * ((int)item.Amount / productBonusDiscount.PaidAmount), false);
                    // The reference check keeps a template item earned by two order items from
                    // being added twice, though its FreePieces counts both.
                    if (discountItem != null && !newItems.Contains(discountItem))
                    {
                        discountItem.IsAddedByCalculator = true;
                        newItems.Add(discountItem);
                    }
                }
            }
            foreach (var newItem in newItems)
            {
                order.Items.Add(newItem);
            }

            foreach (var priceBonusAmount in priceBonuses)
            {
                var freeProductSum = priceBonusAmount.PaidProducts.Select(pp => order.Items.FirstOrDefault(i => i.ProductId == pp))
                    .Sum(pp => pp == null ? 0 : pp.Amount * pp.UnitPrice);

                // Each full MinPrice of the paid products' Amount × UnitPrice sum earns FreeAmount
                // pieces. For example, sum 250, MinPrice 100 and FreeAmount 3 give floor(2.5) × 3
                // = 6.
                var amount = (int)System.Math.Floor(freeProductSum / priceBonusAmount.MinPrice) * priceBonusAmount.FreeAmount;

                AppendDiscount(order, priceBonusAmount.FreeProductId, amount, true);
            }

            return order;
        }

        /// <summary>
        /// Adds freePieces to the order's item for the product and returns null. Otherwise it adds
        /// them to the template's own item object, appends that item only when canAddToItems is
        /// true, and returns it. A product found on neither yields null.
        /// </summary>
        private static TransferOrderItemDto AppendDiscount(TransferOrderDto order, System.Guid productId, int freePieces, bool canAddToItems)
        {
            var item = order.Items.FirstOrDefault(i => i.ProductId == productId);

            if (item == null)
            {
                item = order.Template.Items.FirstOrDefault(i => i.ProductId == productId);
                if (item == null) return null;
                item.FreePieces += freePieces;
                if(canAddToItems)
                    order.Items.Add(item);
                return item;
            }

            item.FreePieces += freePieces;
            return null;
        }
    }
}
