/*
 * Discount view model for GLENSKH, with its own summary that totals only rows carrying a positive
 * absolute bonus. Items are built as GLENSKH item view models that take the discount's super-user
 * and editable flags. Adding an item inserts a follow-on copy right after it, and both
 * ChangedItems and the summary use the same BonusAbsolut > 0 filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKH : DiscountViewModelGLENSKA
    {
        public DiscountViewModelGLENSKH()
        {
            Summary = new SummaryViewModelGLENSKH();
        }

         
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var itemDtoN = DiscountItemViewModelGLENSKH.Create(itemDto);
            itemDtoN.IsSuperUser = IsSuperUser;
            itemDtoN.IsEditable = IsEditable;
            return itemDtoN;
        }

        /// <summary>
        /// The cast throws InvalidCastException for any item that is not a GLENSKH item.
        /// </summary>
        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            var itemO = (DiscountItemViewModelGLENSKH)item;
            // Clones the row through a DTO round trip and then copies the product name, price and
            // SAP code directly.
            var copy = DiscountItemViewModelGLENSKH.Create(itemO.CreateDto());
            copy.ProductName = itemO.ProductName;
            copy.ProductPrice = itemO.ProductPrice;
            copy.ProductSap = itemO.ProductSap;

            // The copy starts the day after the original ends: an original ending 31 March yields
            // a copy from 1 April with no end date; with no original end, the start stays empty.
            copy.ValidFrom = itemO.ValidTo.HasValue ? itemO.ValidTo.Value.AddDays(1) : (DateTime?)null;
            copy.ValidTo = null;
            copy.Id = Guid.Empty;

            // Placed directly after the original: a row at index 3 gets its copy at index 4.
            Items.Insert(Items.IndexOf(item) + 1, copy);
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                {
                    return new List<DiscountItemViewModelBase>();
                }
                // Only rows with a positive absolute bonus count as changed; a null Items yields
                // an empty list.
                return Items.Where(x => x.BonusAbsolut > 0).ToList();
            }
        }

    }

    public class SummaryViewModelGLENSKH : SummaryViewModelGLENF_Mkt_Retezec_Letak
    {
        /// <summary>
        /// Guards the three totals so overlapping recalculations on one summary do not interleave.
        /// </summary>
        private object locker = new object();
        public override void Recalculate(dalnetix.Client.Win.Base.UIControls.ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() =>
            {
                lock (locker)
                {
                    // Each total covers only rows with BonusAbsolut > 0: rows (bonus 10, gross
                    // 100) and (bonus 0, gross 50) give RealnyGross 100 and G2NKVyplate 10. The
                    // Cast throws if any item is not a GLENSKH item.
                    RealnyGross = items.Cast<DiscountItemViewModelGLENSKH>().Where(x => x.BonusAbsolut > 0).Sum(i => i.Gross);
                    G2NKVyplate = items.Cast<DiscountItemViewModelGLENSKH>().Where(x => x.BonusAbsolut > 0).Sum(i => i.BonusAbsolut);
                    RealnyNet = items.Cast<DiscountItemViewModelGLENSKH>().Where(x => x.BonusAbsolut > 0).Sum(i => i.TurnoverNet);
                }
            }, Refresh);
        }

    }
}
