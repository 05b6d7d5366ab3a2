/*
 * Discount view model for GLENSKJ, which adds bonus boundaries, secondary chains and
 * checkbox-driven item selection to its base. FillViewModel loads the boundaries sorted from the
 * highest minimum amount down and then starts loading child discounts; CreateDto writes the same
 * boundary list back into the DTO. Only checked items count as changed, and the sort puts them
 * first. The string indexer returns a validation message per bound column, and an empty string
 * means that column is valid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKJ : Types.H_ZAVOZ_BEZ_PODM.DiscountViewModelH, global::Dalnetix.Client.Win.GrossToNet.ViewModels.IDiscountBoundariesViewModel
    {
        public DiscountViewModelGLENSKJ()
        {
            // The secondary chain list is filled once, at construction.
            Chains2 = G2NLocal.ListSecondaryChain();
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            // Items become K item view models; unlike the GLENSKH items, no super-user or editable
            // flags are copied onto them.
            DiscountItemViewModelK itemDtoN = DiscountItemViewModelK.Create(itemDto);
            return itemDtoN;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // Sorted by MinAmount descending, so boundaries of 0, 500 and 100 are shown as 500,
            // 100, 0. A null DTO list becomes an empty BindingList, so the Any calls in the
            // indexer never see null.
            Boundaries = discountDto.Boundaries != null ?
                new BindingList<G2NDiscountBoundaryDto>(discountDto.Boundaries.OrderByDescending(x => x.MinAmount).ToList()) : new BindingList<G2NDiscountBoundaryDto>();
            RaisePropertyChanged("Boundaries");

            // Loads child discounts except this one and those in state G2N_DISCARDED, then raises
            // the Children change notification.
            RunAsync(() => Children =
                 ServerProxy.Instance.GetChildren(Id).Where(x => x.Id != Id && x.State.Key != "G2N_DISCARDED").ToList(),
                ()=>  RaisePropertyChanged("Children"));
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                {
                    return new List<DiscountItemViewModelBase>();
                }
                // Only checked items are returned; a null Items yields an empty list.
                return Items.Where(x => x.Checked).ToList();
            }
        }
        
        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var collection = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            // Builds a new collection with checked items first, each group ordered by product
            // name; the input collection is not reordered.
            foreach (var i in items.OrderByDescending(i => i.Checked).ThenBy(i => i.ProductName))
            {
                collection.Add(i);
            }
            return collection;
        }

        public override G2NDiscountDto CreateDto()
        {
            var discountDto = base.CreateDto();
            // The DTO is given the view model's own BindingList instance, not a copy.
            discountDto.Boundaries = Boundaries;
            return discountDto;
        }
        
        public virtual bool DisplayMarketShare
        {
            get { return false; }
        }

        /// <summary>
        /// Names of the properties this view model validates.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                return new[]
                           {
                               "Boundaries",
                               "ValidFrom", "ValidTo", "SelectedChain", "Name","DistributorsWithCheckbox"
                           };
            }
        }

        /// <summary>
        /// Returns an empty string for a valid column and for any column name not listed below.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Items":
                        if (!Items.Any(i => i.Checked))
                            return Strings.g2n_Validation_Items_Checked;
                        break;
                    case "Boundaries":
                        if (!Boundaries.Any())
                            return Strings.g2n_Validation_Boundaries_Any;
                        // A limit is exceeded only above 100: a Bonus or MinPercentage of 100
                        // passes, 101 fails.
                        if (Boundaries.Any(b => b.Bonus > 100 || b.MinPercentage > 100))
                            return Strings.g2n_Validation_Boundaries_Over100;
                        break;
                    case "SelectedChain":
                        // A message is returned only when both the primary and the secondary chain
                        // are empty; either one is enough.
                        if (string.IsNullOrEmpty(SelectedChain)
                            && string.IsNullOrEmpty(SelectedChain2))
                        {
                            return Strings.g2n_Validation_AnyChain;
                        }
                        break;
                    case "DistributorsWithCheckbox":
                        if (!DistributorsWithCheckbox.Any(d => d.Checked))
                            return Strings.g2n_Validation_AtLeastOneDistributor;
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null)
                            return Strings.g2n_Validation_SelectedTemplate;
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        // The check runs only when both dates are set; equal dates pass.
                        if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                            return Strings.g2n_Validation_ValidFromTo;
                        break;
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                            return Strings.g2n_Validation_Name;
                        break;
                }
                return "";
            }
        }
    }
}
