/*
 * Turns the H discount into a turnover-tiered one. Its items are K rows with a Checked flag, and a
 * list of boundaries is edited alongside them. FillViewModel loads the boundaries ordered by
 * MinAmount, and CreateDto returns them. ChangedItems and Sort work from the Checked flag. The
 * indexer requires at least one checked product and at least one boundary, with no percentage
 * above 100.
 */
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Types.H_ZAVOZ_BEZ_PODM;
using Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK;

namespace Dalnetix.Client.Win.GrossToNet.Types.I_ZAVOZ_OBRAT_LEK
{
    public class DiscountViewModelI : DiscountViewModelH, IDiscountBoundariesViewModel
    {
        /// <summary>
        /// K rows are used, and they start checked when the item already has a non-empty id.
        /// </summary>
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            return DiscountItemViewModelK.Create(itemDto);
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // A null boundary list becomes an empty one so that the later Any() checks still run.
            // Boundaries are sorted highest MinAmount first; for example, 100, 1000 and 500 load
            // as 1000, 500, 100.
            Boundaries = discountDto.Boundaries == null ? new System.ComponentModel.BindingList<G2NDiscountBoundaryDto>() : new System.ComponentModel.BindingList<G2NDiscountBoundaryDto>(discountDto.Boundaries.OrderByDescending(x => x.MinAmount).ToList());
            // The whole list is replaced instead of edited, so bindings must be told explicitly.
            RaisePropertyChanged("Boundaries");
        }

        public override System.Collections.Generic.List<DiscountItemViewModelBase> ChangedItems
        {
            // Only checked rows count as changed. A null Items gives an empty list.
            get { return Items == null ? new System.Collections.Generic.List<DiscountItemViewModelBase>() : Items.Where(x => x.Checked).ToList(); }
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var newItems = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

            // Ordering a bool descending puts true first, so checked products come first, and each
            // group is ordered by product name.
            foreach (var item in items.OrderByDescending(i => i.Checked).ThenBy(i => i.ProductName))
            {
                newItems.Add(item);
            }

            return newItems;
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto =  base.CreateDto();
            
            dto.Boundaries = Boundaries;

            return dto;
        }

        /// <summary>
        /// Returns false here; subclasses can override it to show market share.
        /// </summary>
        public virtual bool DisplayMarketShare
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Boundaries is added so that validation also runs the boundary rules.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> ValidatedColums
        {
            get
            {
                return base.ValidatedColums.Union(new[]
                                                {
                                                    nameof(Boundaries),
                                                });
            }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Items):
                        if(!Items.Any(i => i.Checked))
                        {                        
                            return "Zaškrtněte alespoň jeden produkt";
                        }

                        return string.Empty;
                    case nameof(Boundaries):
                        if (!Boundaries.Any())
                        {
                            return "Zadejte alespoň jednu obratovou hranici";
                        }

                        // A Bonus or MinPercentage of exactly 100 passes, while 100.5 fails.
                        if (Boundaries.Any(b => b.Bonus > 100 || b.MinPercentage > 100))
                        {
                            return "Procentuální hranice nesmí překročit 100%";
                        }

                        return string.Empty;
                    default:
                        // Date and every other column fall through to the H checks.
                        return base[columnName];
                }
            }
        }
    }
}
