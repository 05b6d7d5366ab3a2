/*
 * Discount editor built on DiscountViewModelC that adds a list of distributor institutions, a
 * template selection tied to that list, validation for each column, item copying and sorting, and
 * a live summary. FillViewModel loads the institutions before the base state and sets the
 * initializing flag around the load, so the collection-change handler does nothing while it runs.
 * Later edits to the institution list reload or clear templates. Every change to an item, or
 * replacement of the items collection, recalculates the SummaryViewModelB.
 */
using Dalnetix.Client.Win.GrossToNet.Types.C_GLOB_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.GrossToNet.Contract.Dto;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA
{
    public class DiscountViewModelB : Dalnetix.Client.Win.GrossToNet.Types.C_GLOB_SNIZ_CENA.DiscountViewModelC, IMultipleCustomersViewModel
    {
        public object SyncLock { get; set; }
        /// <summary>
        /// While true, OnDistributorInstitutionViewModelsChanged returns immediately; FillViewModel
        /// sets it for the whole load.
        /// </summary>
        protected bool initializing = false;

        public DiscountViewModelB()
			: base()
        {
            DistributorInstitutionViewModels = new RangeObservableCollection<CustomerCodeViewModel>();
            DistributorInstitutionViewModels.CollectionChanged += (sender, args) => OnDistributorInstitutionViewModelsChanged();
            Summary = new SummaryViewModelB();
            CheckIntersections = true;
            SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
            SearchChain1ProfileId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
            SearchChain2ProfileId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;
            SyncLock = new object();
            // Registers SyncLock with WPF so bound views can read the institution collection while
            // code changes it on other threads under the same lock.
            BindingOperations.EnableCollectionSynchronization(DistributorInstitutionViewModels, SyncLock);
        }

        public override bool ShowActualConditionsButton
        {
            get { return true; }
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            initializing = true;
            // Clear and each Add raise CollectionChanged, and the initializing flag set just above
            // keeps those events from touching templates.
            DistributorInstitutionViewModels.Clear();
            if (discountDto.DistributorInstitutions != null)
            {
                foreach (var obj in discountDto.DistributorInstitutions)
                    DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(obj, SearchDate));
            }
            // The institutions are filled before the base load runs, so they are already in place
            // while the rest of the state is set.
            base.FillViewModel(discountDto); // DiscountViewModelC.FillViewModel
            // Missing dates default to today and to the last day of the month 36 months from now.
            // Subtracting one day from the first day of the month 37 months ahead lands on the end
            // of the month before it.
            if (!ValidFrom.HasValue) ValidFrom = DateTime.Today;
            if (!ValidTo.HasValue) ValidTo = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(37).AddDays(-1);
            GetTemplateItemsAsync(); // loads Templates
            // Role checks decide whether cost price is shown and whether the owner can be changed.
            // The notifications that follow are needed because these are set here rather than
            // through notifying setters.
            CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            CanChangeOwner = SecurityService.IsUserInRole("WinClient.GrossToNet.ChangeOwner");
            RaisePropertyChanged("CanViewCogs");
            RaisePropertyChanged("CanChangeOwner");
            RaisePropertyChanged("ShowOwnerLabel");
            FillProfiles(discountDto);
            initializing = false;
        }

        public RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels { get; set; }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            // Each institution row is serialized with CreateDto(false) and replaces whatever list
            // the base DTO carried.
            dto.DistributorInstitutions = DistributorInstitutionViewModels.Select(x => x.CreateDto(false)).ToList();
            return dto;
        }

        protected string OnDistributorInstitutionViewModelsChanged()
        {
            // Returns early during FillViewModel, or while a caller has set
            // IsUpdating_DistributorInstitutionViewModels for a batch update.
            if (this.initializing || IsUpdating_DistributorInstitutionViewModels) return "";
            if (SelectedTemplate != null && DistributorInstitutionViewModels.Any()) GetTemplateItemsAsync();
            // Once the last institution is removed, the selected template and the template list
            // are both cleared.
            if (SelectedTemplate != null && !DistributorInstitutionViewModels.Any()) { SelectedTemplate = null; Templates = null; }
            return ValidateCriticalPath();
        }

        protected override string ValidateCriticalPath()
        {
            var sb = new StringBuilder();
            if (DistributorInstitutionViewModels.Any())
            {
                var templates = GetTemplates();
                // Adds the current selection to the freshly loaded list when the list does not
                // contain it, so the bound selection still has a matching entry.
                if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id)) templates.Add(_selectedTemplate);
                this.Templates = templates;
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        protected override System.Collections.Generic.IEnumerable<string> ValidatedColums
        {
            get { return new string[] { "Items", "SelectedTemplate", "ValidFrom", "ValidTo", "Name" }; }
        }

        public override string this[string columnName]
        {
            get
            {
                // Returns a message for the named column, or an empty string when that column is
                // valid.
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name)) return Strings.g2n_Validation_Name;
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null) return Strings.g2n_Validation_SelectedTemplate;
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        if (ValidFrom.HasValue && ValidTo.HasValue && ValidFrom.Value > ValidTo.Value) return Strings.g2n_Validation_ValidFromTo;
                        break;
                    case "Items":
                        if (Items == null) return Strings.g2n_Validation_Items;
                        // Item checks run in order and the first failure wins. This one fails when
                        // no row has both a lowered price and an amount.
                        if (Items.All(i => i.LoweredPrice == 0 || i.EstimatedAmount == 0)) return Strings.g2n_Validation_Items_LowEstim;
                        if (Items.Any(i => i.LoweredPrice > i.ProductPrice)) return Strings.g2n_Validation_Items_LowOverPrice;
                        if (Items.Any(i => i.EstimatedAmount < 0)) return Strings.g2n_Validation_NegativeEstim;
                        // Catches rows where only one of price and amount is filled; for example,
                        // LoweredPrice 50 with EstimatedAmount 0 puts that product's name on its
                        // own line of the message.
                        if (!(Items.All(i => (i.LoweredPrice == 0 && i.EstimatedAmount == 0) || (i.LoweredPrice != 0 && i.EstimatedAmount != 0))))
                        {
                            return String.Join(Environment.NewLine,
                                    (from DiscountItemViewModelBase i in Items
                                     where (i.LoweredPrice == 0 && i.EstimatedAmount != 0) || (i.LoweredPrice != 0 && i.EstimatedAmount == 0)
                                     select Strings.g2n_Validation_Items_AnyFilled + " " + i.ProductName).ToArray());
                        }
                        break;
                }
                return string.Empty;
            }
        }

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            var newItem = (DiscountItemViewModelB)item;
            // The copy is made by a round trip through the DTO. Fields the DTO does not carry
            // back, such as the sales figures, product name, price and SAP code, are then copied
            // by hand.
            var newModel = DiscountItemViewModelB.Create(newItem.CreateDto());
            // Change notifications for the copy are held back until the using block ends.
            using (newModel.DelayChangeNotifications())
            {
                newModel.Id = Guid.Empty;
                newModel.Sales30Days = newItem.Sales30Days;
                newModel.Sales90Days = newItem.Sales90Days;
                newModel.Sales180Days = newItem.Sales180Days;
                newModel.ProductName = newItem.ProductName;
                newModel.ProductPrice = newItem.ProductPrice;
                newModel.ProductSap = newItem.ProductSap;
                // The copy starts the day after the source's ValidTo and is left open-ended. It
                // goes into the list directly after the source row.
                newModel.ValidFrom = newItem.ValidTo.HasValue ? (DateTime?)newItem.ValidTo.Value.AddDays(1) : null;
                newModel.ValidTo = null;
                newModel.DiscountViewModel = this;
                Items.Insert(Items.IndexOf(newItem) + 1, newModel);
            }
        }

        #region Sorting

        protected override ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase> items)
        {
            var resultItems = new ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase>();
            // OrderByDescending on a bool puts rows with an amount or price first, then sorts by
            // product name, then by ValidFrom.
            foreach (var item in items.OrderByDescending(i => i.EstimatedAmount > 0 || i.LoweredPrice > 0).ThenBy(i => i.ProductName).ThenBy(i => i.ValidFrom))
            {
                resultItems.Add(item);
            }
            return resultItems;
        }

        #endregion Sorting

        public override ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase> Items
        {
            get
            {
                // While editable, the getter returns the backing collection itself. Otherwise it
                // builds a new filtered collection on each get, so changes made to that result do
                // not reach _items.
                if (IsEditable || _items == null) return _items;
                var filteredItems = new ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase>();
                foreach (var item in _items.Where(x => x.EstimatedAmount > 0 || x.LoweredPrice > 0 || x.BonusAbsolut > 0))
                {
                    filteredItems.Add(item);
                }
                return filteredItems;
            }
            set
            {
                // Assigning the same instance again does nothing. A new collection gets the
                // ItemChanged handler, dependent notifications and an immediate summary
                // recalculation.
                if (_items == value) return;
                _items = value;
                _items.ItemChanged += Items_ItemChanged;
                RaisePropertyChanged("Any_ExistujiciFinancniBonus");
                RaisePropertyChanged("Any_ExistujiciSnizenaCena");
                RaisePropertyChanged("Any_MtpPrice");
                RaisePropertyChanged("Any_MinMaxAvg");
                RaisePropertyChanged("Items");
                Summary.Recalculate(_items);
            }
        }

        private ItemsChangeObservableCollection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase> _items;

        private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any item recalculates the whole summary from _items, not from
            // the filtered view.
            Summary.Recalculate(_items);
        }

        public bool IsUpdating_DistributorInstitutionViewModels { get; set; }
    }
}
