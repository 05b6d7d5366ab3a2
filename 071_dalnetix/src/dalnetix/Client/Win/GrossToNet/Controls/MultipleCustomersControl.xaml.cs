/*
 * Lets the user build the view model's DistributorInstitutionViewModels list, either one customer
 * at a time from NewCustomer or in bulk from a chain 1, chain 2 or holding filter value or from a
 * selected institution. On load, each filter combo is filled from the dynamic values service for
 * its profile id, and the combo is hidden with its grid row when no values come back. The add
 * command uses the first filled source in the order chain 1, chain 2, holding, institution, single
 * customer. It skips codes already listed with the same distributor id and then clears the filter
 * selections. Every input that the add command's predicate reads calls _canExecute.Refresh when it
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using ReactiveUI;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;


namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for MultipleCustomersControl.xaml
    /// </summary>
    public partial class MultipleCustomersControl : UserControl
    {

        /// <summary>
        /// Supplies the selectable values for each filter profile id; resolved from the service
        /// locator in the constructor.
        /// </summary>
        protected IMaintainDynamicValuesService DFValueService { get; set; }
        /// <summary>
        /// Looks up the customer codes that carry a given profile value, feeding the bulk add
        /// paths.
        /// </summary>
        protected IG2NLocal G2NLocal { get; set; }

        /// <summary>
        /// Holds the add command's can-execute predicate; each setter and handler below calls
        /// Refresh after changing something the predicate reads.
        /// </summary>
        private readonly CanExecuteRequery _canExecute = new CanExecuteRequery();

        private CustomerCodeViewModel _newCustomer;

        /// <summary>
        /// The three selected filter values; a non-empty one switches the add command to its bulk
        /// path for that profile.
        /// </summary>
        private string _SelectedHoldingValue;
        private string _SelectedChain1Value;
        private string _SelectedChain2Value;


        private InstitutionViewModel _newInstitution;

        /// <summary>
        /// The commands are created before NewCustomer and NewInstitution are assigned, but their
        /// setters call _canExecute.Refresh, so the readonly field must already be initialised,
        /// which the field initialiser guarantees.
        /// </summary>
        public MultipleCustomersControl()
            : base()
        {

            AddNewCustomerCommand = ReactiveCommand.Create(() =>
            {

                // Only the first non-empty source is used. For example, with chain 1 set to "A"
                // and holding set to "B", only "A" is queried, and the bulk update then clears
                // both selections.
                if (!String.IsNullOrEmpty(SelectedChain1Value) )
                {


                    // The cast of the nullable profile id relies on the chain 1 combo being filled
                    // only when that id has a value. SearchDate is passed for both date arguments,
                    // so codes are matched at a single date.
                    IEnumerable<DistribInstCodeDto> CustomerCodes = G2NLocal.FindByProfileValue(null, (Guid)ViewModel.SearchChain1ProfileId, SelectedChain1Value, ViewModel.SearchDate , ViewModel.SearchDate);

                    UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());

                    return;

                }
                else if (!String.IsNullOrEmpty(SelectedChain2Value)) {


                    IEnumerable<DistribInstCodeDto> CustomerCodes = G2NLocal.FindByProfileValue(null, (Guid)ViewModel.SearchChain2ProfileId, SelectedChain2Value, ViewModel.SearchDate , ViewModel.SearchDate);

                    UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());
                    return;


                }
                else if (!String.IsNullOrEmpty(SelectedHoldingValue))
                {
                
                    IEnumerable<DistribInstCodeDto> CustomerCodes = G2NLocal.FindByProfileValue(null, (Guid)ViewModel.SearchHoldingProfileId, SelectedHoldingValue, ViewModel.SearchDate , ViewModel.SearchDate);

                    UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());
                    return;
                }
                else if (NewInstitution != null &&  NewInstitution.SelectedInstitution != null)
                {


                    // The institution's own customer codes are added directly without a service
                    // query, going through the same duplicate filter and reset as the filter
                    // paths.
                    UpdateDistributorInstitutionViewModels(NewInstitution.SelectedInstitution.CustomerCodes);
                    return;
                }          



                //// TESTING DUPLICITES 
                if (ViewModel.DistributorInstitutionViewModels.Any(x => x.CustomerCode == NewCustomer.Selected.Code && x.Distributor?.Id == NewCustomer.Selected.DistributorId))
                {

                    // Exits without adding anything when an entry with the same customer code and
                    // distributor id is already listed.
                    return;
                }


                // The clone starts from NewCustomer's state; only the code, bill-to and start date
                // are then set from the current selections.
                var newItem = NewCustomer.Clone();
                newItem.CustomerCode = NewCustomer.Selected.Code;
                if (NewCustomer.SelectedBillTo != null)
                {
                    newItem.CustomerCodeBillTo = NewCustomer.SelectedBillTo.Code;
                }
                else
                {
                    // Without a bill-to selection, any bill-to distributor carried over from
                    // NewCustomer by the clone is cleared.
                    newItem.BillToDistributor = null;
                }

                if (NewCustomer.SelectedDate.HasValue)
                {
                    newItem.ValidFrom = NewCustomer.SelectedDate.Value.ToUtcDate();
                }

                // The collection is shared through the view model's SyncLock, so additions take
                // that lock.
                lock (ViewModel.SyncLock)
                {
                    ViewModel.DistributorInstitutionViewModels.Add(newItem);
                }

                _canExecute.Refresh();


            }, _canExecute.When(() =>
            {
                // Enabled when a customer is selected whose Selected.Id is not already in the
                // list, or when any bulk source is filled. A customer whose Id is already listed
                // leaves the command disabled unless a filter value or institution is also chosen.
                if ((NewCustomer != null && 
                    NewCustomer.Selected != null && 
                    ViewModel.DistributorInstitutionViewModels.All(cc => cc.Selected.Id != NewCustomer.Selected.Id)) ||
                    NewInstitution?.SelectedInstitution != null ||   
                    !String.IsNullOrEmpty(SelectedHoldingValue) ||
                    !String.IsNullOrEmpty(SelectedChain1Value) ||
                    !String.IsNullOrEmpty(SelectedChain2Value))
                {
                    return true;
                }

                return false;
            }));


            // Acts on the rows selected in the grid at the time of execution; there is no
            // can-execute predicate.
            RemoveCustomerCommand = ReactiveCommand.Create(() =>
            {

                var selectedItems = grdItems.SelectionSettings.SelectedRows.Select(x => x.Data).Cast<CustomerCodeViewModel>().ToList();

                // Without a date the selected rows are removed outright; with a date they stay in
                // the list and are end-dated by setting ValidTo to that date.
                if (NewCustomer.SelectedDate == null)
                {
                    ViewModel.DistributorInstitutionViewModels.RemoveRange(selectedItems);
                }
                else
                {
                    foreach (var selectedItem in selectedItems)
                    {
                        selectedItem.ValidTo = NewCustomer.SelectedDate.ToUtcDate();
                    }
                }

            });

            NewCustomer = new CustomerCodeViewModel();

            NewInstitution = new InstitutionViewModel();

            // Services are fetched by name from the locator before InitializeComponent, so they
            // are available by the time Loaded runs.
            DFValueService = ServiceLocator.Locator.Get<IMaintainDynamicValuesService>("MaintainDynamicValuesService");
            G2NLocal = ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");

            // Filter loading and the DataContext subscription wait for Loaded, because the
            // DataContext is not yet available in the constructor.
            Loaded += MultipleCustomersControl_Loaded;
            Unloaded += MultipleCustomersControl_Unloaded;

            InitializeComponent();
        }

        #region DataContext

        /// <summary>
        /// Detaches the SearchDate listener attached in the Loaded handler; this assumes the
        /// DataContext is still the same DiscountViewModelBase instance.
        /// </summary>
        private void MultipleCustomersControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ((DiscountViewModelBase)DataContext).PropertyChanged -= DataContext_PropertyChanged;
            
        }

        #endregion

        /// <summary>
        /// Copies the view model's SearchDate into NewCustomer and NewInstitution so their lookups
        /// use the same date as the bulk queries.
        /// </summary>
        private void DataContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "SearchDate")
            {
              NewCustomer.SearchDate = ViewModel.SearchDate;
              NewInstitution.SearchDate = ViewModel.SearchDate;
            }
        }

        /// <summary>
        /// The DataContext is cast both to DiscountViewModelBase here and to
        /// IMultipleCustomersViewModel through ViewModel, so it must implement both.
        /// </summary>
        private void MultipleCustomersControl_Loaded(object sender, RoutedEventArgs e)
        {

            ((DiscountViewModelBase)DataContext).PropertyChanged += DataContext_PropertyChanged;


            // A missing or empty profile id skips the service call, leaving the values null so the
            // combo is hidden below.
            if (ViewModel.SearchHoldingProfileId.HasValue &&
                ViewModel.SearchHoldingProfileId != Guid.Empty)
            {
                var availableFilterValuesRs = DFValueService.GetValue(null, ViewModel.SearchHoldingProfileId, false);

                if (availableFilterValuesRs != null)
                {
                    AvailableHoldingValues = availableFilterValuesRs.Values;
                    CmbHolding.ItemsSource = AvailableHoldingValues;
                }

            }

            // Grid row 2 holds the holding combo; setting its height to zero removes the empty
            // space along with the hidden label and combo.
            if (AvailableHoldingValues == null || AvailableHoldingValues.Count == 0) {

                CmbHolding.Visibility = Visibility.Collapsed;
                lblHolding.Visibility = Visibility.Collapsed;
                grdMain.RowDefinitions[2].Height = new GridLength(0);
            }


            if (ViewModel.SearchChain1ProfileId.HasValue &&
                ViewModel.SearchChain1ProfileId != Guid.Empty)
            {
                var availableFilterValuesRs = DFValueService.GetValue(null, ViewModel.SearchChain1ProfileId, false);

                if (availableFilterValuesRs != null)
                {
                    AvailableChain1Values = availableFilterValuesRs.Values;
                    CmbChain1.ItemsSource = AvailableChain1Values;
                }

            }

            // Row 0 belongs to the chain 1 combo and is collapsed the same way when no values are
            // available.
            if (AvailableChain1Values == null || AvailableChain1Values.Count == 0) {

                CmbChain1.Visibility = Visibility.Collapsed;
                lblChain1.Visibility = Visibility.Collapsed;
                grdMain.RowDefinitions[0].Height = new GridLength(0);
            }

            if (ViewModel.SearchChain2ProfileId.HasValue &&
                ViewModel.SearchChain2ProfileId != Guid.Empty)
            {
                var availableFilterValuesRs = DFValueService.GetValue(null, ViewModel.SearchChain2ProfileId, false);

                if (availableFilterValuesRs != null)
                {
                    AvailableChain2Values = availableFilterValuesRs.Values;
                    CmbChain2.ItemsSource = AvailableChain2Values;
                }

            }

            if (AvailableChain2Values == null || AvailableChain2Values.Count == 0)
            {

                CmbChain2.Visibility = Visibility.Collapsed;
                lblChain2.Visibility = Visibility.Collapsed;
                // Row 1 belongs to the chain 2 combo.
                grdMain.RowDefinitions[1].Height = new GridLength(0);
            }
  }

        /// <summary>
        /// Recast on every access, so it always reflects the current DataContext.
        /// </summary>
        private IMultipleCustomersViewModel ViewModel => (IMultipleCustomersViewModel)DataContext;

        /// <summary>
        /// Filled by the Loaded handler from the dynamic values service; null or empty means that
        /// filter is hidden.
        /// </summary>
        public IList<string> AvailableHoldingValues { get; set; }
        public IList<string> AvailableChain1Values { get; set; }
        public IList<string> AvailableChain2Values { get; set; }

        #region HoldingValues Array

        public string SelectedHoldingValue
        {
            get
            {
                return _SelectedHoldingValue;
            }
            set
            {
                // The equality check avoids a redundant refresh when the combo reports the same
                // value again.
                if (_SelectedHoldingValue == value)
                    return;

                _SelectedHoldingValue = value;
                _canExecute.Refresh();
            }
        }
        #endregion

        #region Chain1Values Array

        public string SelectedChain1Value
        {
            get
            {
                return _SelectedChain1Value;
            }
            set
            {
                if (_SelectedChain1Value == value)
                    return;

                _SelectedChain1Value = value;
                _canExecute.Refresh();
            }
        }
        #endregion

        #region Chain2Values Array

        public string SelectedChain2Value
        {
            get
            {
                return _SelectedChain2Value;
            }
            set
            {

                if (_SelectedChain2Value == value)
                    return;

                _SelectedChain2Value = value;
                _canExecute.Refresh();


            }
        }
        #endregion



        #region NewCustomer

        public CustomerCodeViewModel NewCustomer
        {
            get
            {
                return _newCustomer;
            }
            set
            {


                // Assigning the same instance again returns early, so the handler is not attached
                // twice to it.
                if (value == _newCustomer)
                    return;

                _newCustomer = value;

                // The subscription lets a change of NewCustomer.Selected refresh the add command's
                // enabled state.
                if (value != null)
                {
                    value.PropertyChanged += NewCustomerPropertyChanged;
                }

                _canExecute.Refresh();

            }
        }

        #endregion

        #region NewInstitution

        public InstitutionViewModel NewInstitution
        {
            get
            {
                return _newInstitution;
            }
            set
            {
                // Unlike NewCustomer, there is no equality check here, so each non-null assignment
                // attaches the handler.
                _newInstitution = value;

                if (value != null)
                {
                    value.PropertyChanged += NewInstitutionPropertyChanged;
                }

                _canExecute.Refresh();
            }
        }


        #endregion

        #region UI EventHandlers

        /// <summary>
        /// Stores the distributor picked in the combo on NewCustomer, and the clone made by the add
        /// command carries it.
        /// </summary>
        private void XamComboEditor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            NewCustomer.Distributor = (DistributorDto)e.NewValue;
        }

        /// <summary>
        /// Stores the bill-to distributor on NewCustomer; the add command clears it on the new item
        /// when no bill-to code is selected.
        /// </summary>
        private void CmbBillToDistributor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            NewCustomer.BillToDistributor = (DistributorDto)e.NewValue;
        }
        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> AddNewCustomerCommand { get; private set; }
        public ReactiveCommand<Unit, Unit> RemoveCustomerCommand { get; private set; }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Detaches the handlers attached by the NewCustomer and NewInstitution setters and stops
        /// further Loaded handling.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (NewCustomer != null)
            {
                NewCustomer.PropertyChanged -= NewCustomerPropertyChanged;
            }

            if (NewInstitution != null)
            {
                NewInstitution.PropertyChanged -= NewInstitutionPropertyChanged;
            }

            Loaded -= MultipleCustomersControl_Loaded;

        }

        /// <summary>
        /// Only a change of Selected matters, because that is the NewCustomer property the add
        /// predicate reads.
        /// </summary>
        private void NewCustomerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selected")
            {
                _canExecute.Refresh();
            }
        }

        /// <summary>
        /// Only SelectedInstitution is read by the add predicate, so other property changes are
        /// ignored.
        /// </summary>
        private void NewInstitutionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedInstitution")
            {
                _canExecute.Refresh();
            }
        }

        #endregion

        private void Items_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            _canExecute.Refresh();
        }

        /// <summary>
        /// Storing the value through the property triggers the can-execute refresh.
        /// </summary>
        private void CmbHolding_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedHoldingValue = (string)e.NewValue;
        }

        /// <summary>
        /// Shared by all bulk paths of the add command. Each code becomes a new
        /// CustomerCodeViewModel unless the list already holds the same code for the same
        /// distributor id.
        /// </summary>
        private void UpdateDistributorInstitutionViewModels(List<DistribInstCodeDto> CustomerCodes)
        {
            var Customers = new List<CustomerCodeViewModel>();

            foreach (var code in CustomerCodes)
            {
                if (!ViewModel.DistributorInstitutionViewModels.Any(x => x.CustomerCode == code.Code && x.Distributor?.Id == code.DistributorId))
                {

                    // The distributor is looked up by id in Distributors.ET, and the source DTO is
                    // kept as Selected so the add predicate can compare Ids later.
                    var item = new CustomerCodeViewModel
                    {
                        CustomerCode = code.Code,
                        Distributor = Distributors.ET[code.DistributorId],
                        Selected = code
                    };

                    // NewCustomer's date, when set, becomes the start date of every bulk-added
                    // item, matching the single-customer path.
                    if (NewCustomer.SelectedDate.HasValue)
                    {
                        item.ValidFrom = NewCustomer.SelectedDate.Value.ToUtcDate();
                    }

                    Customers.Add(item);
                }

            }

            // The whole batch is added in one AddRange under SyncLock instead of one Add per item.
            lock (ViewModel.SyncLock)
            {
                ViewModel.DistributorInstitutionViewModels.AddRange(Customers);
            }

            // Every bulk source is cleared after an add, so the next execution does not repeat the
            // same query. Clearing through the properties also refreshes can-execute, and the
            // combo text is reset so the cleared values are not still shown.
            NewInstitution.SelectedInstitution = null;
            SelectedChain1Value = null;
            CmbChain1.Text = "";
            SelectedChain2Value = null;
            CmbChain2.Text = "";
            SelectedHoldingValue = null;
            CmbHolding.Text = "";

            _canExecute.Refresh();

            // Reset after the batch has been added; this method never sets the flag to true
            // itself.
            ViewModel.IsUpdating_DistributorInstitutionViewModels = false;

        }

        private void CmbChain2_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedChain2Value = (string)e.NewValue;
        }

        private void CmbChain1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedChain1Value = (string)e.NewValue;
        }
        /// <summary>
        /// Refreshes the add command's state whenever the grid's selected rows change.
        /// </summary>
        private void Grid_OnSelectedRowsCollectionChanged(object sender, Infragistics.Controls.Grids.SelectionCollectionChangedEventArgs<Infragistics.Controls.Grids.SelectedRowsCollection> e)
        {
            _canExecute.Refresh();
        }
    }


}
