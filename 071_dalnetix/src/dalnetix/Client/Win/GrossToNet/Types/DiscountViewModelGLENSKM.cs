/*
 * Discount view model whose items carry an absolute bonus and a note, built on
 * C_GLOB_SNIZ_CENA.DiscountViewModelC. Items are created as DiscountItemViewModelGLENSKH with the
 * view model's super-user and editable flags, and turning header editing off reloads the template
 * items. Adding an item inserts a follow-up copy right after it. Validation covers the template,
 * the date range, the items and the name, and ChangedItems keeps only items with a positive bonus
 * or a note.
 */
using dalnetix.Client.Win.Base.Services;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Seltevan.Common.Utils;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract.Dto;
using SharedStrings = dalnetix.Client.Win.SharedStrings;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKM : C_GLOB_SNIZ_CENA.DiscountViewModelC
    {
        public DiscountViewModelGLENSKM()
        {
            Summary = new SummaryViewModelGLENSKH();
        }
        
        /// <summary>
        /// Leaving header edit (value false) starts the template item reload before the base
        /// property takes the new value; setting true only forwards to the base.
        /// </summary>
        public override bool EditHeader
        {
            get => base.EditHeader;
            set
            {
                if (!value)
                {
                    GetTemplateItemsAsync();
                }

                base.EditHeader = value;
            }
        }
        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                // A null list yields an empty list; otherwise an item counts when its absolute
                // bonus is above zero or its note is non-empty, so a negative bonus without a note
                // is left out.
                return Items == null ? new List<DiscountItemViewModelBase>() :
                    Items.Where(x => x.BonusAbsolut > 0 || !string.IsNullOrEmpty(x.Note)).ToList();
            }
        }
        protected override IEnumerable<string> ValidatedColums => new[]
        {
            nameof(SelectedTemplate),
            nameof(ValidFrom),
            nameof(ValidTo),
            nameof(Items),
            nameof(ViewModels.DiscountViewModelBase.Name)
        };
        public override string this[string columnName]
        {
            get
            {
                // Each case returns a localized message when invalid and an empty string when
                // valid; column names outside these cases are always valid.
                switch (columnName)
                {
                    case nameof(SelectedTemplate):
                        return SelectedTemplate == null ? SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate : string.Empty;
                
                    // Both date keys share one check, so either field shows the same message when
                    // the start is after the end.
                    case nameof(ValidFrom):
                    case nameof(ValidTo):
                        return ValidFrom > ValidTo ? SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo : string.Empty;
                    case nameof(Items):
                        if (Items == null)
                        {
                            return SharedStrings.Resources.Strings.g2n_Validation_Items;
                        }

                        // All is true on an empty list, so an empty item list fails here the same
                        // way as a list where every bonus is zero.
                        return Items.All(i => i.BonusAbsolut == 0) ? SharedStrings.Resources.Strings.g2n_Validation_Items_BonusAbsolutAny : string.Empty;

                    case nameof(ViewModels.DiscountViewModelBase.Name):
                        return string.IsNullOrEmpty(Name) ? SharedStrings.Resources.Strings.g2n_Validation_Name : string.Empty;
                
                    default:
                        return string.Empty;
                }
            }
        }
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var m = DiscountItemViewModelGLENSKH.Create(itemDto);
            m.IsSuperUser = IsSuperUser;
            m.IsEditable = IsEditable;
            return m;
        }

        #region Handle changed Valid From

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            // The cast requires the added item to be a DiscountItemViewModelGLENSKH; any other
            // type throws InvalidCastException.
            var mGlen = (DiscountItemViewModelGLENSKH) item;

            var newItem = DiscountItemViewModelGLENSKH.Create(mGlen.CreateDto());
            newItem.ProductName = mGlen.ProductName;
            newItem.ProductPrice = mGlen.ProductPrice;
            newItem.ProductSap = mGlen.ProductSap;
            // The copy starts the day after the original ends, e.g. ValidTo on the 31st gives
            // ValidFrom on the 1st; a null ValidTo leaves it null, and the copy itself is
            // open-ended with its Id cleared so it does not share the original's Id.
            newItem.ValidFrom = mGlen.ValidTo?.AddDays(1);
            newItem.ValidTo = null;
            newItem.Id = System.Guid.Empty;

            // Inserting at IndexOf + 1 puts the copy right after the original; if the original is
            // not in Items, IndexOf is -1 and the copy goes to the front.
            Items.Insert(Items.IndexOf(mGlen) + 1, newItem);
        }

        #endregion
    }

}
