/*
 * Discount view model for GLENSKK that reuses the GLENSKH item view model and summary on top of
 * its GLENSKB base. Items get the discount's super-user and editable flags, and adding an item
 * inserts a follow-on copy that starts the day after the original ends. ChangedItems and the
 * summary count only rows with a positive absolute bonus. The indexer validates the name, the
 * template, the date order and that some item carries a bonus.
 */
using System;
using System.Linq;
using Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKK : DiscountViewModelGLENSKB, IMultipleCustomersViewModel
    {
        public DiscountViewModelGLENSKK()
        {
            // Uses the GLENSKH summary, so totals cover only rows whose BonusAbsolut is above
            // zero.
            Summary = new SummaryViewModelGLENSKH();
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            DiscountItemViewModelGLENSKH itemDtoN = DiscountItemViewModelGLENSKH.Create(itemDto);
            itemDtoN.IsSuperUser = IsSuperUser;
            itemDtoN.IsEditable = IsEditable;
            return itemDtoN;
        }

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            var itemO = (DiscountItemViewModelGLENSKH)item;
            // Clones through the DTO and copies the product fields directly; the copy runs from
            // the day after the original's ValidTo, has no end date and has an empty Id, and it is
            // inserted right after the original.
            var copy = DiscountItemViewModelGLENSKH.Create(itemO.CreateDto());
            copy.ProductName = itemO.ProductName;
            copy.ProductPrice = itemO.ProductPrice;
            copy.ProductSap = itemO.ProductSap;

            copy.ValidFrom = itemO.ValidTo.HasValue ? itemO.ValidTo.Value.AddDays(1) : (DateTime?)null;
            copy.ValidTo = null;
            copy.Id = Guid.Empty;

            Items.Insert(Items.IndexOf(item) + 1, copy);
        }

        public override System.Collections.Generic.List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                {
                    return new System.Collections.Generic.List<DiscountItemViewModelBase>();
                }
                // Rows with a positive absolute bonus are returned; a null Items yields an empty
                // list.
                return Items.Where(x => x.BonusAbsolut > 0).ToList();
            }
        }

        protected override System.Collections.Generic.IEnumerable<string> ValidatedColums
        {
            get
            {
                return new[]
                           {
                               "Items", "SelectedTemplate", "ValidFrom", "ValidTo", 
                               "Name"
                           };
            }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                            return Strings.g2n_Validation_Name;
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null)
                            return Strings.g2n_Validation_SelectedTemplate;
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        // Applies only when both dates are set; equal dates pass.
                        if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                            return Strings.g2n_Validation_ValidFromTo;
                        break;
                    case "Items":
                        if (Items == null)
                            return Strings.g2n_Validation_Items;
                        // All holds on an empty collection, so no items gives the same message as
                        // items with bonuses 0 and 0; bonuses 0 and 20 pass.
                        if (Items.All(i => i.BonusAbsolut == 0))
                            return Strings.g2n_Validation_Items_BonusAbsolutAny;
                        break;
                }
                return "";
            }
        }

    }
}
