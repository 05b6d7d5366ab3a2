/*
 * Edits one discount of this type and keeps its item totals current. FillViewModel defaults both
 * requested dates to today. It also loads the distributors valid today and the super-user flag.
 * CreateDto writes every date back as a UTC date. Replacing Items, or changing any item in it,
 * makes Summary recalculate from the backing list, and setting ValidFrom reruns the critical-path
 * check that rebuilds Templates. When the discount is not editable, Items shows only rows with a
 * positive estimated amount or lowered price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelXANA_GLOB_SNIZ_CENA : DiscountViewModelBase
    {
        public DiscountViewModelXANA_GLOB_SNIZ_CENA()
        {
            // Summary must exist before the first Items assignment, because the Items setter and
            // Items_ItemChanged call Recalculate on it.
            Summary = new B_SNIZ_CENA.SummaryViewModelB();
        }
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // A date still at default after base filling becomes today; going through the
            // overridden setter also raises its change notification.
            if (RequestedFrom == default)
                RequestedFrom = DateTime.Today;

            if (RequestedTo == default)
                RequestedTo = DateTime.Today;
                

            // Only distributors whose validity range includes today, both ends inclusive, are
            // offered, sorted by name; the setter raises nothing, so the notification is raised by
            // hand.
            Distributors = AbstractEnumerationTable<Dalnetix.TOrder.Service.Contract.ET.Distributors, Dalnetix.TOrder.Service.Contract.Dto.DistributorDto>.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();
            RaisePropertyChanged(nameof(Distributors));
            IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            RaisePropertyChanged(nameof(IsSuperUser));
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {

            return B_SNIZ_CENA.DiscountItemViewModelB.Create(itemDto);
        }
        

        /// <summary>
        /// Falls back to DateTime.MinValue when ValidFrom is null; ValidFrom's setter raises this
        /// property's notification.
        /// </summary>
        public DateTime SearchDate { get { return ValidFrom ?? default(DateTime); } }
        public IList<Dalnetix.TOrder.Service.Contract.Dto.DistributorDto> Distributors { get; protected set; }
        public override DateTime RequestedFrom
        {
            get => base.RequestedFrom;
            set
            {
                // Equal values return early, so assigning the same date raises no notification.
                if (RequestedFrom == value)
                    return;
                base.RequestedFrom = value;
                RaisePropertyChanged(nameof(RequestedFrom));
            }
        }
        public override DateTime RequestedTo
        {
            get => base.RequestedTo;
            set
            {
                if (RequestedTo == value)
                    return;
                base.RequestedTo = value;
                RaisePropertyChanged(nameof(RequestedTo));
            }
        }

        public override DateTime? ValidFrom
        {
            get => base.ValidFrom;
            set
            {
                if (ValidFrom == value)
                    return;
                // A null is refused: the stored date stays, and the notification makes bound
                // controls read the kept value back, so the field cannot be cleared.
                if (value == null)
                {
                    RaisePropertyChanged(nameof(ValidFrom));
                    return;
                }
                base.ValidFrom = value;
                RaisePropertyChanged(nameof(ValidFrom));
                RaisePropertyChanged(nameof(SearchDate));
                // Only a ValidFrom change reruns the critical-path check; ValidTo's setter does
                // not.
                RunCriticalPathValidation();
            }
        }
        public override DateTime? ValidTo {
            get => base.ValidTo;
            set
            {
                if (ValidTo == value)
                    return;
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
            // ValidFrom and ValidTo are written only when set, leaving whatever base.CreateDto put
            // there otherwise.
            dto.RequestedFrom = RequestedFrom.ToUtcDate();
            dto.RequestedTo = RequestedTo.ToUtcDate();
            if (ValidFrom.HasValue)
                dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo.HasValue)
                dto.ValidTo = ValidTo.Value.ToUtcDate();
            return dto;
        }

        public override bool DisplayBillTo => false;

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                    return new List<DiscountItemViewModelBase>();
                // An item counts as changed if recalculation was requested, it has a positive
                // estimated amount or lowered price, or it has a note; e.g. amounts 0 and 0 with a
                // note are still included.
                return Items.Where(x => x.RecalcRequested || x.EstimatedAmount > 0 || x.LoweredPrice > 0 || !string.IsNullOrEmpty(x.Note)).ToList();
            }
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            ItemsChangeObservableCollection<DiscountItemViewModelBase> ret = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            // Items with a lowered price come first, because true sorts before false when
            // descending, then each group by product name; e.g. A(0), B(5), C(2) becomes B, C, A.
            foreach (DiscountItemViewModelBase viewModel in items.OrderByDescending(i => i.LoweredPrice > 0).ThenBy(i => i.ProductName))
            {
                ret.Add(viewModel);
            }
            return ret;
        }

        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new[] { nameof(SelectedTemplate), nameof(ValidFrom), nameof(ValidTo), nameof(RequestedFrom), nameof(RequestedTo) });
        
        /// <summary>
        /// No column reports an error through the indexer here; the template check runs in
        /// ValidateCriticalPath instead.
        /// </summary>
        public override string this[string columnName] => string.Empty;

        protected override string ValidateCriticalPath()
        {
            var ret = new System.Text.StringBuilder();
            var templates = GetTemplates();
            // A selected template missing from the fresh list is added back, so Templates still
            // holds the current selection, and the not-available message is recorded.
            if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
                ret.AppendLine(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NTemplateNotAvailable);
            }
            Templates = templates;
            return ret.Length > 0 ? ret.ToString() : null;
        }

        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get
            {
                // While editable, or before any items exist, the backing collection itself is
                // returned; otherwise a new filtered collection is returned, and adding to it
                // leaves _items unchanged.
                if (IsEditable || _items == null)
                    return _items;
                var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

                foreach (var item in _items.Where(x => x.EstimatedAmount > 0 || x.LoweredPrice > 0))
                    result.Add(item);

                return result;
            }
            set
            {
                // The same instance returns early, so the ItemChanged handler is not attached
                // twice to it.
                if (ReferenceEquals(_items, value))
                    return;
                _items = value;
                _items.ItemChanged += Items_ItemChanged;
                RaisePropertyChanged(nameof(Items));
                Summary.Recalculate(_items);
            }

        }

        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
        private void Items_ItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Summary.Recalculate(_items);
        }

        public override void UninitializeData()
        {
            // The handler is detached first, then the items are cleared, before the base cleanup
            // runs.
            if (_items != null)
            {
                _items.ItemChanged -= Items_ItemChanged;
                _items.Clear();
            }
            base.UninitializeData();
        }
    }
}
