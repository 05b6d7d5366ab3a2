/*
 * View model for one discount type, adding type-specific header dates, item filtering and
 * validation on top of DiscountViewModelBase. FillViewModel locks the header, lets the base copy
 * the DTO in, and then asks for template items. CreateDto writes the dates back as UTC dates. The
 * date setters ignore nulls and repeated values, and a new start date re-runs critical-path
 * validation, whose override here rebuilds Templates. The full item list lives in _items, and its
 * ItemChanged event drives Summary.Recalculate until UninitializeData detaches it.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.IMPORTA_DISTRBONUSM;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Core;

using System.Text;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Types.IMPORTA_DISTRBONUSM
{
    public class DiscountViewModelIMPORTA_DISTRBONUSM : DiscountViewModelBase
    {
        public DiscountViewModelIMPORTA_DISTRBONUSM()
        {
            Summary = new SummaryViewModelIMPORTA_DISTRBONUSM();

        }
        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;

        /// <summary>
        /// EditHeader is cleared before the base fill. Template items are requested last, after the
        /// DTO values are in place.
        /// </summary>
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            EditHeader = false;
            base.FillViewModel(discountDto);
            GetTemplateItemsAsync();
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            return DiscountItemViewModelIMPORTA_DISTRBONUSM.Create(itemDto);
        }


        public DateTime SearchDate
        {
            // With no ValidFrom this yields DateTime.MinValue instead of null.
            get { return ValidFrom.HasValue ? ValidFrom.GetValueOrDefault() : DateTime.MinValue; }
        }

        public override DateTime? ValidFrom
        {
            get
            {
                return base.ValidFrom;
            }
            set
            {
                if (ValidFrom == value)
                    return;

                // A null from the editor leaves the stored date as it was. The change event is
                // still raised so bound controls re-read the current value.
                if (value == null)
                {
                    RaisePropertyChanged(nameof(ValidFrom));
                    return;
                }
                base.ValidFrom = value;


                RaisePropertyChanged(nameof(ValidFrom));

                // SearchDate is computed from ValidFrom, so its bindings need their own notice.
                RaisePropertyChanged(nameof(SearchDate));


                // In this class the critical-path override refreshes the template list.
                RunCriticalPathValidation();

            }
        }


        public override DateTime? ValidTo
        {
            get
            {
                return base.ValidTo;
            }
            set
            {
                if (ValidTo == value)
                    return;


                // Same null handling as ValidFrom, but a new end date starts no validation run.
                if (value == null)
                {
                    RaisePropertyChanged(nameof(ValidTo));
                    return;
                }


                base.ValidTo = value;


                RaisePropertyChanged(nameof(ValidTo));
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();

            // Each date overwrites the base DTO's value only when set; a null leaves whatever the
            // base wrote.
            if(ValidFrom != null)
               dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo != null)
               dto.ValidTo = ValidTo.Value.ToUtcDate();

            return dto;
        }


        public override bool DisplayBillTo
        {
            get { return false; }
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            // Returns whatever Items returns, so in read-only mode only the filtered items with a
            // positive amount count as changed.
            get { return Items.ToList(); }
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var sortedItems = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            // Items are ordered by distributor, then product, into a new collection. For example,
            // (B,x),(A,z),(A,y) becomes (A,y),(A,z),(B,x).
            foreach (DiscountItemViewModelBase item in items.OrderBy(i =>i.DistributorName).ThenBy(i => i.ProductName))
            {
                sortedItems.Add(item);
            }
            return sortedItems;
        }

        /// <summary>
        /// Adds the template and both date columns to the base list; Union keeps each name once.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums { get { return base.ValidatedColums.Union(new[] { nameof(SelectedTemplate), nameof(ValidFrom), nameof(ValidTo) }); } }

        public override string this[string columnName]
        {
            get
            {

                switch (columnName)
                {
                    case nameof(SelectedTemplate):
                        return SelectedTemplate == null ? global::dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate : string.Empty;
                    case nameof(ValidFrom):
                    case nameof(ValidTo):
                        //nullabe jsou jen abchom v noveho not dali validneho
                        DateTime? validFrom = ValidFrom;
                        DateTime? validTo = ValidTo;
                        // A lifted comparison is false when either date is null, so only two set
                        // dates can fail. For example, 5 May to 1 May returns the range message,
                        // while an open end passes.
                        return validFrom > validTo ? global::dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo : string.Empty;
                    case nameof(Items):
                        return (Items == null || Items.Count() == 0) ? global::dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Items : string.Empty;
                    default:
                        return string.Empty;
                }
            }
        }

      
        protected override string ValidateCriticalPath()
        {
            var sb = new StringBuilder();

            var templates = GetTemplates();
            // Keeps the current selection in the list, matched by Id, even when the fetched
            // templates no longer contain it, so the bound selection still has a matching entry.
            if (_selectedTemplate != null && (!templates.Any(t => t.Id == _selectedTemplate.Id)))
                templates.Add(_selectedTemplate);
            Templates = templates;
            if (sb.Length > 0) return sb.ToString(); else return null;

        }

        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get
            {
                //pro write skupinu vraci vsecky polozky
                if (IsEditable || _items == null)
                    return _items;
  
                //pro read jen skupinu se zmenou
                ItemsChangeObservableCollection<DiscountItemViewModelBase> results = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
                // A new collection is built on every read-only get. Adding to or removing from it
                // never changes _items, and it carries no ItemChanged subscription.
                foreach (var item in _items.Where(x=>x.EstimatedAmount > 0 || x.LoweredPrice > 0 || x.BonusAbsolut > 0))
                {
                    results.Add(item);
                }
                return results;

            }
  
            set
            {
  
                // The reference check stops the handler from being attached twice to the same
                // collection.
                if (_items == value) return;
  
                _items = value;
                _items.ItemChanged += Items_ItemChanged;
  
                RaisePropertyChanged(nameof(Items));
                // Totals are computed from the full _items, not the filtered read-only view.
                Summary.Recalculate(_items);
            }
        }
  
        private void Items_ItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Summary.Recalculate(_items);
        }

        public override void UninitializeData()
        {
            if (_items != null)
            {
                // The handler is detached first so the cleared collection no longer calls back
                // into this view model.
                _items.ItemChanged -= Items_ItemChanged;
                _items.Clear();
            }
            base.UninitializeData();
        }
    }
}
