/*
 * Lets the user add institutions to the view model's DistributorInstitutionViewModels collection,
 * and end or remove existing rows. Institutions can be added in bulk through a holding, chain 1 or
 * chain 2 profile value, which G2NLocal resolves to every matching institution, or singly through
 * NewInstitution. When the control loads, it fills the three profile combos from DFValueService,
 * using the profile ids held by the view model. Any combo left without values is hidden together
 * with its label and grid row. The combo selection handlers store the chosen values, and the click
 * handlers run AddNew and RemoveCustomer. Each added row is tagged with SelectedDistributor and,
 * if set, SelectedDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    public partial class MultipleInstitutionsWithProfilesControl : UserControl
    {
        private CustomerCodeViewModel _newCustomer;
        private string _SelectedHoldingValue;
        private string _SelectedChain1Value;
        private string _SelectedChain2Value;
        private InstitutionDto _newInstitution;

        #region services

        /// <summary>
        /// Provides the value lists for the holding and chain combos, keyed by profile id.
        /// </summary>
        protected IMaintainDynamicValuesService DFValueService { get; set; }


        /// <summary>
        /// Looks up the institutions that carry a given profile value.
        /// </summary>
        protected IG2NLocal G2NLocal { get; set; }
        #endregion

        #region properties

        private IMultipleCustomersViewModel ViewModel => (IMultipleCustomersViewModel)DataContext;

        /// <summary>
        /// These lists stay null until Loaded finds values. A null or empty list hides the matching
        /// combo.
        /// </summary>
        public IList<string> AvailableHoldingValues { get; set; }
        public IList<string> AvailableChain1Values { get; set; }
        public IList<string> AvailableChain2Values { get; set; }

        /// <summary>
        /// The setter only stores the value when it changes and raises no change notification. The
        /// same holds for the two chain setters below.
        /// </summary>
        public string SelectedHoldingValue
        {
            get => _SelectedHoldingValue;

            set
            {
                if (_SelectedHoldingValue == value) return;

                _SelectedHoldingValue = value;
            }
        }

        public string SelectedChain1Value
        {
            get => _SelectedChain1Value;

            set
            {
                if (_SelectedChain1Value == value) return;

                _SelectedChain1Value = value;
            }
        }

        public string SelectedChain2Value
        {
            get => _SelectedChain2Value;

            set
            {
                if (_SelectedChain2Value == value) return;

                _SelectedChain2Value = value;
            }
        }

        public InstitutionDto NewInstitution
        {
            get => _newInstitution;
            set => _newInstitution = value;
        }

        /// <summary>
        /// Set from the distributor combo. When it is null, rows are added without a distributor,
        /// and the duplicate check compares against a null distributor id.
        /// </summary>
        public DistributorDto SelectedDistributor { get; set; }

        /// <summary>
        /// When set, added rows get ValidFrom from this date, and removal end-dates rows instead of
        /// deleting them.
        /// </summary>
        public DateTime? SelectedDate { get; set; }
        #endregion

        #region .ctor & loaded

        public MultipleInstitutionsWithProfilesControl()
        {
            InitializeComponent();
            NewInstitution = new InstitutionDto();

            // Both services are resolved by string key from the service locator when the control
            // is constructed.
            DFValueService = Locator.Get<IMaintainDynamicValuesService>("MaintainDynamicValuesService");
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");

            // The combos can only be filled once DataContext is available, so that work waits for
            // the Loaded event.
            this.Loaded += MultipleInstitutionsWithProfilesControl_Loaded;

            InitializeComponent();
        }

        #region methods

        /// <summary>
        /// The first non-empty source wins, in this order: chain 1, chain 2, holding, then the
        /// single institution. For example, if both chain 1 "A" and a holding value are selected,
        /// only "A" is looked up. Because the add step clears all three values afterwards, the
        /// holding value is also discarded.
        /// </summary>
        private void AddNew()
        {
            if (!string.IsNullOrEmpty(SelectedChain1Value))
            {
                // ViewModel.SearchDate is passed for both date arguments.
                var inst = G2NLocal.FindInstitutionByProfileValue(ViewModel.SearchChain1ProfileId.Value, SelectedChain1Value, ViewModel.SearchDate, ViewModel.SearchDate);

                UpdateDistributorInstitutionViewModels(inst.ToList());
            }
            else if (!string.IsNullOrEmpty(SelectedChain2Value))
            {
                var inst = G2NLocal.FindInstitutionByProfileValue(ViewModel.SearchChain2ProfileId.Value, SelectedChain2Value, ViewModel.SearchDate, ViewModel.SearchDate);

                UpdateDistributorInstitutionViewModels(inst.ToList());
            }
            else if (!string.IsNullOrEmpty(SelectedHoldingValue))
            {
                var inst = G2NLocal.FindInstitutionByProfileValue(ViewModel.SearchHoldingProfileId.Value, SelectedHoldingValue, ViewModel.SearchDate, ViewModel.SearchDate);

                UpdateDistributorInstitutionViewModels(inst.ToList());
            }
            else if (NewInstitution != null && NewInstitution.Id != Guid.Empty)
            {
                UpdateDistributorInstitutionViewModels(new List<InstitutionDto> { NewInstitution });
            }
        }

        private void RemoveCustomer()
        {
            // The selection is copied first, so the collection can be modified safely afterwards.
            var selectedItems = ListItems.SelectedItems.Cast<CustomerCodeViewModel>().ToList();

            if (!SelectedDate.HasValue)
                ViewModel.DistributorInstitutionViewModels.RemoveRange(selectedItems);
            else
            {
                // With a date, the rows stay in the list and only their ValidTo is set.
                foreach (var item in selectedItems)
                {
                    item.ValidTo = SelectedDate.ToUtcDate();
                }
            }
        }
        private void MultipleInstitutionsWithProfilesControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A profile id counts as present only when it has a value and that value is not
            // Guid.Empty.
            if (ViewModel.SearchHoldingProfileId.HasValue && ViewModel.SearchHoldingProfileId != Guid.Empty)
            {
                DFItemValueDto holdV = DFValueService.GetValue(null, ViewModel.SearchHoldingProfileId.Value, false);
                if (holdV != null)
                {
                    AvailableHoldingValues = holdV.Values;
                    CmbHolding.ItemsSource = AvailableHoldingValues;
                }
            }
            // This also runs when the profile id is missing or the service returned null. In each
            // of those cases the combo is hidden.
            if (AvailableHoldingValues == null || AvailableHoldingValues.Count == 0)
            {
                CmbHolding.Visibility = Visibility.Collapsed;
                lblHolding.Visibility = Visibility.Collapsed;
                // Grid rows map as follows: row 0 is chain 1, row 1 is chain 2, and row 2 is
                // holding. Setting a height of 0 removes the row's space.
                this.grdMain.RowDefinitions[2].Height = new GridLength(0);

            }
            if (ViewModel.SearchChain1ProfileId.HasValue && ViewModel.SearchChain1ProfileId != Guid.Empty)
            {
                DFItemValueDto c1v = DFValueService.GetValue(null, ViewModel.SearchChain1ProfileId.Value, false);
                if (c1v != null)
                {
                    AvailableChain1Values = c1v.Values;
                    CmbChain1.ItemsSource = AvailableChain1Values;
                }
            }
            if (AvailableChain1Values == null || AvailableChain1Values.Count == 0)
            {
                CmbChain1.Visibility = Visibility.Collapsed;
                lblChain1.Visibility = Visibility.Collapsed;
                this.grdMain.RowDefinitions[0].Height = new GridLength(0);

            }
            if (ViewModel.SearchChain2ProfileId.HasValue && ViewModel.SearchChain2ProfileId != Guid.Empty)
            {
                DFItemValueDto c2v = DFValueService.GetValue(null, ViewModel.SearchChain2ProfileId.Value, false);
                if (c2v != null)
                {
                    AvailableChain2Values = c2v.Values;
                    CmbChain2.ItemsSource = AvailableChain2Values;
                }
            }
            if (AvailableChain2Values == null || AvailableChain2Values.Count == 0)
            {
                CmbChain2.Visibility = Visibility.Collapsed;
                lblChain2.Visibility = Visibility.Collapsed;
                this.grdMain.RowDefinitions[1].Height = new GridLength(0);

            }

        }
        #endregion
        #endregion

        /// <summary>
        /// The cast throws for an item that is not a DistributorDto. A null item clears the
        /// distributor.
        /// </summary>
        private void XamComboEditor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedDistributor = (DistributorDto)e.NewValue;
        }

        /// <summary>
        /// Duplicates are judged on the pair of institution id and distributor id. Example: if X is
        /// already listed with D1, adding X with D2 creates a new row, while adding X with D1 again
        /// is skipped.
        /// </summary>
        private void UpdateDistributorInstitutionViewModels(List<InstitutionDto> institutions)
        {
            List<CustomerCodeViewModel> newvm = new List<CustomerCodeViewModel>();

            foreach (var inst in institutions)
            {
                var any = ViewModel.DistributorInstitutionViewModels.Any(x => (x.Selected?.InstitutionId == inst.Id
                                                                               && x.Distributor?.Id == SelectedDistributor?.Id));

                if (!any)
                {
                    CustomerCodeViewModel newDTO = new CustomerCodeViewModel
                    {
                        Distributor = SelectedDistributor,
                        Selected = new DistribInstCodeDto { Institution = inst, InstitutionId = inst.Id }
                    };
                    if (SelectedDate.HasValue)
                        newDTO.ValidFrom = SelectedDate.Value.ToUtcDate();

                    // New rows are collected locally first, so the shared collection is touched
                    // only once.
                    newvm.Add(newDTO);
                }
            }

            // AddRange runs while holding the view model's SyncLock.
            lock (ViewModel.SyncLock)
            {
                ViewModel.DistributorInstitutionViewModels.AddRange(newvm);
            }

            // Clearing the values and the combo text stops the next AddNew from reusing the
            // previous profile value, which it would otherwise pick first.
            SelectedChain1Value = null;
            CmbChain1.Text = "";
            SelectedChain2Value = null;
            CmbChain2.Text = "";
            SelectedHoldingValue = null;
            CmbHolding.Text = "";
            // The flag is cleared after every call, even when no rows were added.
            ViewModel.IsUpdating_DistributorInstitutionViewModels = false;

        }

        private void CmbChain2_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The cast assumes the combo items are strings.
            SelectedChain2Value = (string)e.NewValue;
        }

        private void CmbChain1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedChain1Value = (string)e.NewValue;
        }

        private void CmbHolding_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedHoldingValue = (string)e.NewValue;
        }

        private void AddCustomer_OnClick(object sender, RoutedEventArgs e)
        {
            AddNew();
        }

        private void RemoveCustomer_OnClick(object sender, RoutedEventArgs e)
        {
            RemoveCustomer();
        }
    }
}
