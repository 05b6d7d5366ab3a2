/*
 * Edits one discount document: FillViewModel loads a discount DTO, sets default requested dates,
 * loads the distributor list and checkboxes, and starts loading template items. The items
 * collection keeps the summary recalculated whenever it is replaced or one of its items changes.
 * The column indexer checks the dates and items, and changes to ValidFrom or to the distributor
 * checkboxes rerun the critical path check that rebuilds the template list. CreateDto turns the
 * state back into a DTO with UTC dates and the selected distributor institutions. UninitializeData
 * detaches the item handler and empties the collection.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using System.Text;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using System.Collections.ObjectModel;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace Dalnetix.Client.Win.GrossToNet.Types.C_GLOB_SNIZ_CENA
{
    public class DiscountViewModelC : DiscountViewModelBase
    {
        /// <summary>
        /// Falls back to DateTime.MinValue while ValidFrom is unset; the ValidFrom setter notifies
        /// this property too.
        /// </summary>
        public DateTime SearchDate => ValidFrom ?? DateTime.MinValue;

        //set of distributors for combobox
        public IList<DistributorDto> Distributors { get; protected set; }

        #region properties

        //--requested from NOT NULLABLE

        public override DateTime RequestedFrom
        {
            get => base.RequestedFrom;
            set
            {
                // An unchanged value returns early and raises no notification.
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

        //---

        //--validity NULLABLE

        public override DateTime? ValidFrom
        {
            get { return base.ValidFrom; }
            set
            {
                if (ValidFrom == value)
                    return;

                // A null value leaves the stored date in place and only raises the notification,
                // so the bound control reads the kept date again.
                if (value == null)
                {
                    RaisePropertyChanged(nameof(ValidFrom));
                }
                else
                {
                    base.ValidFrom = value;
                    RaisePropertyChanged(nameof(ValidFrom), nameof(SearchDate));
                    // Only a real ValidFrom date reruns the critical path check, which rebuilds
                    // Templates.
                    RunCriticalPathValidation();
                }             
            }
        }

        public override DateTime? ValidTo
        {
            get { return base.ValidTo; }
            set
            {
                if (ValidTo == value)
                    return;

                // As with ValidFrom, null keeps the stored date and only notifies.
                if (value == null)
                {
                    RaisePropertyChanged(nameof(ValidTo));
                }
                else
                {

                    base.ValidTo = value;
                    RaisePropertyChanged(nameof(ValidTo));
                }
            }
        }

        //--

        #endregion

        public DiscountViewModelC()
        {
            // The Items setter and the item change handler both call Recalculate on this summary.
            Summary = new SummaryViewModelB();

            DistributorsWithCheckbox = new DistributorWithCheckboxCollection();
            // Any property change on the checkbox collection reruns the critical path check.
            DistributorsWithCheckbox.PropertyChanged += (sender, args) =>
            {
                RunCriticalPathValidation();
            };
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // DateTime.MinValue counts as unset: a DTO without requested dates gets today for
            // both, set through the overridden setters so change notifications are raised.
            if (RequestedFrom == DateTime.MinValue)
            {
                RequestedFrom = DateTime.Today;
            }
            if (RequestedTo == DateTime.MinValue)
            {
                RequestedTo = DateTime.Today;
            }

            // Keeps only distributors whose ToValidFrom to ToValidTo range includes today, sorted
            // by name.
            Distributors = AbstractEnumerationTable<Dalnetix.TOrder.Service.Contract.ET.Distributors, DistributorDto>.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();

            // When the DTO carries no institutions, the current DistributorInstitutions collection
            // is kept, while Load still receives the null.
            if (discountDto.DistributorInstitutions != null)
            {
                DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);                
            }

            DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);

            // Called without waiting for any result, so FillViewModel returns before template
            // items may be loaded.
            GetTemplateItemsAsync();

            IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            // Raised explicitly, because the assignment above goes through no notifying setter
            // here.
            RaisePropertyChanged(nameof(IsSuperUser));

        }

        /// <summary>
        /// Items of this discount type are built as DiscountItemViewModelB.
        /// </summary>
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto) => DiscountItemViewModelB.Create(itemDto);

        #region overrided methods

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();

            // Requested dates are always sent; the nullable validity dates are written only when
            // set, otherwise the DTO keeps what base.CreateDto put there.
            dto.RequestedFrom = RequestedFrom.ToUtcDate();
            dto.RequestedTo = RequestedTo.ToUtcDate();

            if (ValidFrom != null)
            {
                dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            }
            if (ValidTo != null)
            {
                dto.ValidTo = ValidTo.Value.ToUtcDate();
            }

            // A null collection becomes an empty list, so the DTO never gets null institutions.
            var selected = (DistributorInstitutions == null) ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            
            // The same list instance is passed to Update and then assigned to the DTO, so whatever
            // Update leaves in it is what gets sent.
            DistributorsWithCheckbox.Update(selected);
            dto.DistributorInstitutions = selected;

            return dto;            
        }           

        public override bool DisplayBillTo => false;

        #endregion

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                    return new List<DiscountItemViewModelBase>();

                // An item counts as changed when a recalculation was requested, the estimate or
                // lowered price is positive, or a note is present.
                return Items.Where(x => x.RecalcRequested || x.EstimatedAmount > 0 || x.LoweredPrice > 0 || !string.IsNullOrEmpty(x.Note)).ToList();
            }
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var newCollection = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();


            //#1: First items ordered by EstimatedAmount > 0 or LoweredPrice > 0, #2: Then all items ordered by product name
            foreach (var item in items.OrderByDescending(i => i.EstimatedAmount > 0 || i.LoweredPrice > 0).ThenBy(i => i.ProductName))
            {
                // Ordering descending by a bool puts true first: item "B" with a lowered price of
                // 5 comes before an untouched item "A", and each group is then sorted by product
                // name.
                newCollection.Add(item);
            }

            return newCollection;
        }

        /// <summary>
        /// Adds these five columns to the base list; Union drops any already there.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new[] { nameof(SelectedTemplate), nameof(ValidFrom), nameof(ValidTo), nameof(RequestedFrom), nameof(RequestedTo) });

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(SelectedTemplate):
                        // An empty string means the column is valid.
                        return (SelectedTemplate != null) ? "" : Strings.g2n_Validation_SelectedTemplate;

                    //do not make validTo mandatory
                    case nameof(ValidFrom):
                    case nameof(ValidTo):
                        var validFrom = ValidFrom;
                        var validTo = ValidTo;
                        // Both validity columns report the same message when ValidFrom is later
                        // than ValidTo; a missing date passes.
                        if (validFrom != null && validTo != null && validFrom > validTo)
                            return Strings.g2n_Validation_ValidFromTo;
                        break;

                    case nameof(RequestedFrom):
                    case nameof(RequestedTo):
                        // Both requested dates are non-nullable, so they are always compared.
                        if (RequestedFrom > RequestedTo)
                            return "Požadováno Od musí být menší než Požadováno Do.";
                        break;

                    case nameof(Items):
                        if (Items == null)
                            return Strings.g2n_Validation_Items;

                        // Fails when no item has both values filled: prices 10 and 0 with
                        // estimates 0 and 5 match one side each, so this fails.
                        if (Items.All(i => i.LoweredPrice == 0 || i.EstimatedAmount == 0))
                            return Strings.g2n_Validation_Items_LowEstim;

                        // A lowered price above the product price is rejected.
                        if (Items.Any(i => i.LoweredPrice > i.ProductPrice))
                            return Strings.g2n_Validation_Items_LowOverPrice;

                        if (Items.Any(i => i.EstimatedAmount < 0))
                            return Strings.g2n_Validation_NegativeEstim;

                        // Lists each item with exactly one of lowered price and estimate filled,
                        // one per line; with none, the empty string means the column is valid.
                        return string.Join(Environment.NewLine, Items.Where(i => i.LoweredPrice == 0 && i.EstimatedAmount != 0 || i.LoweredPrice != 0 && i.EstimatedAmount == 0).Select(i => Strings.g2n_Validation_Items_AnyFilled + " " + i.ProductName));
                }

                return string.Empty;
            }
        }

        #region critical path

        protected override string ValidateCriticalPath()
        {
            var result = new StringBuilder();

            var templates = GetTemplates();

            // Keeps the current selection available by adding it back when GetTemplates no longer
            // returns a template with its Id.
            if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
            }

            Templates = templates;

            return result.Length > 0 ? result.ToString() : null;
        }
        #endregion


        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get
            {
                // While editable, the backing collection is returned as is; otherwise each read
                // builds a new filtered collection, so changes made to that copy do not reach
                // _items.
                if (IsEditable || _items == null)
                    return _items;

                var filtered = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
                // Read-only views show only items with a positive estimate, lowered price or
                // absolute bonus.
                foreach (var item in _items.Where(x => x.EstimatedAmount > 0 || x.LoweredPrice > 0 || x.BonusAbsolut > 0))
                {
                    filtered.Add(item);
                }

                return filtered;
            }
            set
            {
                // Assigning the same instance again does nothing, so the change handler is not
                // subscribed twice.
                if (ReferenceEquals(_items, value))
                    return;

                _items = value;
                _items.ItemChanged += Items_ItemChanged;

                RaisePropertyChanged(nameof(Items));

                // The summary is recalculated when the collection is replaced and, through
                // Items_ItemChanged, whenever an item changes.
                Summary.Recalculate(_items);
            }
        }

        private void Items_ItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Summary.Recalculate(_items);
        }

        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;

        public override void UninitializeData()
        {
            //dereference
            if (_items != null)
            {
                // The handler is detached before clearing, so clearing does not trigger summary
                // recalculations.
                _items.ItemChanged -= Items_ItemChanged;
                _items.Clear();
            }

            base.UninitializeData();
        }

    }
}
