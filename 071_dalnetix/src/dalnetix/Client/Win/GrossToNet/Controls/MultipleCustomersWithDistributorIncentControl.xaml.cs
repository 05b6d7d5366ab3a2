/*
 * A WPF user control for building a list of customer codes, grouped by distributor, inside a
 * discount view model whose DataContext must implement both DiscountViewModelBase and
 * IMultipleCustomersViewModel. On load it asks the dynamic-values service for the holding, chain 1
 * and chain 2 profile values and hides any combo that gets none. The add command adds codes in one
 * of two ways: in bulk, from a selected profile value or institution via
 * UpdateDistributorInstitutionViewModels, or singly, by cloning NewCustomer. The remove command
 * either end-dates the selected codes or deletes them. Both commands share one CanExecuteRequery,
 * and every selection setter and property-changed handler calls its Refresh so the buttons
 * re-evaluate.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RoutedPropertyChangedEventArgs = System.Windows.RoutedPropertyChangedEventArgs<object>;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for MultipleCustomersWithDistributorIncentControl.xaml
    /// </summary>
    public partial class MultipleCustomersWithDistributorIncentControl : UserControl
    {
        #region [ fields ]
        /// <summary>
        /// Shared by both commands' can-execute predicates; calling Refresh re-runs every predicate
        /// registered through When.
        /// </summary>
        private readonly CanExecuteRequery _canExecute = new CanExecuteRequery();
        /// <summary>
        /// Editing buffer for the code being entered; its Distributor, Selected, SelectedBillTo and
        /// SelectedDate drive both commands.
        /// </summary>
        private CustomerCodeViewModel _newCustomer;
        private string _SelectedHoldingValue;
        private string _SelectedChain1Value;
        private string _SelectedChain2Value;
        private InstitutionViewModel _newInstitution;
        #endregion
        #region [ props ]
        /// <summary>
        /// Resolved from the service locator in the constructor; only used in the Loaded handler to
        /// fetch combo values.
        /// </summary>
        protected IMaintainDynamicValuesService DFValueService { get; set; }
        protected IG2NLocal G2NLocal { get; set; }
        #endregion

        /// <summary>
        /// The commands are created before NewCustomer and NewInstitution are assigned, because
        /// those setters call _canExecute.Refresh. InitializeComponent runs last, so named elements
        /// such as ListItems and the combos may still be null while the predicates first evaluate.
        /// </summary>
        public MultipleCustomersWithDistributorIncentControl()
        {
            // Sources are checked in fixed priority: chain 1, chain 2, holding, institution, then
            // the single typed code. Only the first source that is set is used. For example, if
            // both a chain 1 and a holding value are selected, only the chain 1 lookup runs, but
            // UpdateDistributorInstitutionViewModels then clears both.
            this.AddNewCustomerCommand = ReactiveCommand.Create(() =>
            {
                // Each profile lookup passes SearchDate as both range bounds, so only codes valid
                // on that one day come back. A null Distributor is passed on as a null distributor
                // id.
                if (!string.IsNullOrEmpty(this.SelectedChain1Value))
                {
                    var CustomerCodes = this.G2NLocal.FindByProfileValue(this.NewCustomer.Distributor?.Id, this.ViewModel.SearchChain1ProfileId!.Value, this.SelectedChain1Value, this.ViewModel.SearchDate, this.ViewModel.SearchDate);
                    this.UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());
                }
                else if (!string.IsNullOrEmpty(this.SelectedChain2Value))
                {
                    var CustomerCodes = this.G2NLocal.FindByProfileValue(this.NewCustomer.Distributor?.Id, this.ViewModel.SearchChain2ProfileId!.Value, this.SelectedChain2Value, this.ViewModel.SearchDate, this.ViewModel.SearchDate);
                    this.UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());
                }
                else if (!string.IsNullOrEmpty(this.SelectedHoldingValue))
                {
                    var CustomerCodes = this.G2NLocal.FindByProfileValue(this.NewCustomer.Distributor?.Id, this.ViewModel.SearchHoldingProfileId!.Value, this.SelectedHoldingValue, this.ViewModel.SearchDate, this.ViewModel.SearchDate);
                    this.UpdateDistributorInstitutionViewModels(CustomerCodes.ToList());
                }
                else if (this.NewInstitution != null && this.NewInstitution.SelectedInstitution != null)
                {
                    // Institution codes are filtered in memory to the chosen distributor. If no
                    // distributor is set, the comparison is against null.
                    var CustomerCodes = this.NewInstitution.SelectedInstitution.CustomerCodes.Where(x => x.DistributorId == this.NewCustomer.Distributor?.Id).ToList();
                    this.UpdateDistributorInstitutionViewModels(CustomerCodes);
                }
                else
                {
                    // Single-code path: the clone keeps the distributor and other buffer fields,
                    // and NewCustomer itself stays as it is for the next entry.
                    var cusCodeViewModel = this.NewCustomer.Clone();
                    cusCodeViewModel.CustomerCode = this.NewCustomer.Selected!.Code;
                    // Without a bill-to code, any bill-to distributor picked in the combo is
                    // dropped from the clone, so the two fields stay consistent.
                    if (this.NewCustomer.SelectedBillTo is not null)
                    {
                        cusCodeViewModel.CustomerCodeBillTo = this.NewCustomer.SelectedBillTo!.Code;
                    }
                    else
                    {
                        cusCodeViewModel.BillToDistributor = null;
                    }

                    if (this.NewCustomer.SelectedDate.HasValue)
                    {
                        // Don't take a time for the valid from
                        cusCodeViewModel.ValidFrom = this.NewCustomer.SelectedDate.Value.ToUtcDate();
                    }
                    // The collection is guarded by the view model's SyncLock, the same lock the
                    // bulk path uses for AddRange.
                    lock (this.ViewModel.SyncLock)
                    {
                        this.ViewModel.DistributorInstitutionViewModels.Add(cusCodeViewModel);
                    }
                    // The predicate must be re-run because the list now contains the added code,
                    // which disables a second add of the same code.
                    this._canExecute.Refresh();
                }
            }, this._canExecute.When(() =>
            {
                // The && operators bind tighter than ||, so this reads as (A) || (B). A: a code is
                // selected and no listed item has the same Selected.Id. B: a distributor is chosen
                // together with an institution or any profile value. The listed items are accessed
                // through Selected!, so every entry is expected to have Selected set.
                return (this.NewCustomer != null && //Not null
                this.NewCustomer.Selected != null &&//Kod není prázdný
                this.ViewModel.DistributorInstitutionViewModels.All(cc => cc.Selected!.Id != this.NewCustomer.Selected.Id)) || //jiný kod
                (this.NewCustomer.Distributor != null && //distributor is selected
                   ((this.NewInstitution != null && this.NewInstitution.SelectedInstitution != null) || !string.IsNullOrEmpty(this.SelectedHoldingValue) || !string.IsNullOrEmpty(this.SelectedChain1Value) || !string.IsNullOrEmpty(this.SelectedChain2Value))); //institution or profile value is selected
            }));

            // Works on all selected rows of ListItems, not just the one SelectedItem that the
            // predicate checks.
            this.RemoveCustomerCommand = ReactiveCommand.Create(() =>
            {
                List<CustomerCodeViewModel> codes = this.ListItems.SelectedItems.Cast<CustomerCodeViewModel>().ToList();

                //Setting valid-to instead
                if (this.NewCustomer.SelectedDate.HasValue)
                {
                    // With a date chosen, the rows stay in the list and are closed by setting
                    // ValidTo to that date, converted with ToUtcDate.
                    foreach (var item in codes)
                    {
                        item.ValidTo = this.NewCustomer.SelectedDate.ToUtcDate();
                    }
                }
                else
                {
                    // Without a date, the selected rows are removed outright. This call does not
                    // take SyncLock.
                    this.ViewModel.DistributorInstitutionViewModels.RemoveRange(codes);
                }
            }, this._canExecute.When(()
                => this.ListItems != null && this.ListItems.SelectedItem != null));

            // Assigning these through their setters subscribes their PropertyChanged handlers, so
            // edits in the buffers refresh the commands.
            this.NewCustomer = new CustomerCodeViewModel();
            this.NewInstitution = new InstitutionViewModel();
            // The string keys must match the names under which the services were registered with
            // the locator.
            this.DFValueService = Dalnetix.Core.ServiceLocator.Locator.Get<IMaintainDynamicValuesService>("MaintainDynamicValuesService");
            this.G2NLocal = Dalnetix.Core.ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
            // The DataContext subscription is deferred to Loaded because DataContext is not yet
            // set while the constructor runs.
            this.Loaded += this.MultipleCustomersControl_Loaded;
            this.Unloaded += MultipleCustomersControl_Unloaded;
            InitializeComponent();
        }

        /// <summary>
        /// Undoes the SearchDate subscription made in the Loaded handler. The cast throws if
        /// DataContext has been replaced by another type.
        /// </summary>
        private void MultipleCustomersControl_Unloaded(object? sender, RoutedEventArgs e)
        {
            ((DiscountViewModelBase)this.DataContext).PropertyChanged -= this.DataContext_PropertyChanged;
        }

        /// <summary>
        /// Forwards the view model's SearchDate into both editing buffers so their own lookups use
        /// the same date.
        /// </summary>
        private void DataContext_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SearchDate))
            {
                this.NewCustomer.SearchDate = this.ViewModel.SearchDate;
                this.NewInstitution.SearchDate = this.ViewModel.SearchDate;
            }
        }

        /// <summary>
        /// Runs on every load. Each section fetches the values for one profile and, when nothing
        /// comes back, collapses the combo, its label and its grid row. Row mapping: chain 1 is row
        /// 0, chain 2 is row 1, holding is row 2.
        /// </summary>
        private void MultipleCustomersControl_Loaded(object sender, RoutedEventArgs e)
        {
            ((DiscountViewModelBase)this.DataContext).PropertyChanged += this.DataContext_PropertyChanged;
            // A missing profile id or Guid.Empty skips the service call, so the Available list
            // keeps its previous value, which is null on a first load.
            if (this.ViewModel.SearchHoldingProfileId != null && this.ViewModel.SearchHoldingProfileId != Guid.Empty)
            {
                var vals = this.DFValueService.GetValue(null, this.ViewModel.SearchHoldingProfileId!.Value, false);
                if (vals != null)
                {
                    this.AvailableHoldingValues = vals.Values;
                    this.CmbHolding.ItemsSource = this.AvailableHoldingValues;
                }
            }
            // An empty list is treated like a missing one, so a profile with zero values still
            // hides its row.
            if (this.AvailableHoldingValues == null || this.AvailableHoldingValues.Count == 0)
            {
                this.CmbHolding.Visibility = Visibility.Collapsed;
                this.lblHolding.Visibility = Visibility.Collapsed;
                // The row height is set to 0 as well, because collapsing the controls alone would
                // leave the row's space in place.
                this.grdMain.RowDefinitions[2].Height = new GridLength(0);
            }


            if (this.ViewModel.SearchChain1ProfileId != null && this.ViewModel.SearchChain1ProfileId != Guid.Empty)
            {
                var vals = this.DFValueService.GetValue(null, this.ViewModel.SearchChain1ProfileId!.Value, false);
                if (vals != null)
                {
                    this.AvailableChain1Values = vals.Values;
                    this.CmbChain1.ItemsSource = this.AvailableChain1Values;
                }
            }
            if (this.AvailableChain1Values == null || this.AvailableChain1Values.Count == 0)
            {
                this.CmbChain1.Visibility = Visibility.Collapsed;
                this.lblChain1.Visibility = Visibility.Collapsed;
                this.grdMain.RowDefinitions[0].Height = new GridLength(0);
            }

            if (this.ViewModel.SearchChain2ProfileId != null && this.ViewModel.SearchChain2ProfileId != Guid.Empty)
            {
                var vals = this.DFValueService.GetValue(null, this.ViewModel.SearchChain2ProfileId!.Value, false);
                if (vals != null)
                {
                    this.AvailableChain2Values = vals.Values;
                    this.CmbChain2.ItemsSource = this.AvailableChain2Values;
                }
            }
            if (this.AvailableChain2Values == null || this.AvailableChain2Values.Count == 0)
            {
                this.CmbChain2.Visibility = Visibility.Collapsed;
                this.lblChain2.Visibility = Visibility.Collapsed;
                this.grdMain.RowDefinitions[1].Height = new GridLength(0);
            }
        }

        /// <summary>
        /// Cast on every access, so it throws if DataContext is not an IMultipleCustomersViewModel.
        /// </summary>
        private IMultipleCustomersViewModel ViewModel => (IMultipleCustomersViewModel)this.DataContext;

        /// <summary>
        /// Filled once per load from the dynamic-values service and used as the combos'
        /// ItemsSource. The setters raise no change notification.
        /// </summary>
        public IList<string>? AvailableHoldingValues { get; set; }
        public IList<string>? AvailableChain1Values { get; set; }
        public IList<string>? AvailableChain2Values { get; set; }

        /// <summary>
        /// Each of the three selection setters ignores unchanged values and otherwise refreshes the
        /// commands, because a non-empty value can enable Add.
        /// </summary>
        public string? SelectedHoldingValue
        {
            get
            {
                return this._SelectedHoldingValue;
            }
            set
            {
                if (this._SelectedHoldingValue == value)
                {
                    return;
                }
                this._SelectedHoldingValue = value;
                this._canExecute.Refresh();
            }
        }

        public string? SelectedChain1Value
        {
            get
            {
                return this._SelectedChain1Value;
            }
            set
            {
                if (this._SelectedChain1Value == value)
                {
                    return;
                }
                this._SelectedChain1Value = value;
                this._canExecute.Refresh();
            }
        }

        public string? SelectedChain2Value
        {
            get
            {
                return this._SelectedChain2Value;
            }
            set
            {
                if (this._SelectedChain2Value == value)
                {
                    return;
                }
                this._SelectedChain2Value = value;
                this._canExecute.Refresh();
            }
        }

        /// <summary>
        /// Reassigning to the same instance returns early, so its handler is not subscribed twice.
        /// </summary>
        public CustomerCodeViewModel NewCustomer
        {
            get
            {
                return this._newCustomer;
            }

            set
            {
                if (this._newCustomer == value)
                {
                    return;
                }
                this._newCustomer = value;
                if (value != null)
                {
                    value.PropertyChanged += this.NewCustomerPropertyChanged;
                }
                this._canExecute.Refresh();
            }
        }

        /// <summary>
        /// Unlike NewCustomer, this setter has no equality check: every assignment subscribes the
        /// handler and refreshes.
        /// </summary>
        public InstitutionViewModel? NewInstitution
        {
            get
            {
                return this._newInstitution;
            }
            set
            {
                this._newInstitution = value;
                if (value != null)
                {
                    value.PropertyChanged += this.NewInstitutionPropertyChanged;
                }
                this._canExecute.Refresh();
            }
        }

        #region XAML Events

        /// <summary>
        /// The distributor combo writes straight into the buffer. The buffer's PropertyChanged then
        /// refreshes the commands through NewCustomerPropertyChanged.
        /// </summary>
        private void XamComboEditor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs e)
        {
            this.NewCustomer.Distributor = (DistributorDto)e.NewValue;
        }

        private void CmbBillToDistributor_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs e)
        {
            this.NewCustomer.BillToDistributor = (DistributorDto)e.NewValue;
        }

        #endregion


        public ReactiveCommand<Unit, Unit> AddNewCustomerCommand { get; private set; }

        public ReactiveCommand<Unit, Unit> RemoveCustomerCommand { get; private set; }

        #region Event handling

        /// <summary>
        /// Removes the buffer subscriptions and the Loaded handler. It only has an effect if an
        /// Unloaded event is routed to it.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.NewCustomer != null)
            {
                this.NewCustomer.PropertyChanged -= this.NewCustomerPropertyChanged;
            }

            if (this.NewInstitution != null)
            {
                this.NewInstitution.PropertyChanged -= this.NewInstitutionPropertyChanged;
            }
            this.Loaded -= this.MultipleCustomersControl_Loaded;
        }

        /// <summary>
        /// Any property change on the buffer, including Selected, Distributor or SelectedDate, can
        /// change the add predicate.
        /// </summary>
        private void NewCustomerPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this._canExecute.Refresh();
        }

        /// <summary>
        /// Only SelectedInstitution matters to the add predicate, so other institution changes are
        /// ignored.
        /// </summary>
        private void NewInstitutionPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedInstitution")
            {
                this._canExecute.Refresh();
            }
        }


        /// <summary>
        /// The remove predicate depends on ListItems.SelectedItem, so every selection change must
        /// refresh it.
        /// </summary>
        private void Items_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this._canExecute.Refresh();
        }

        #endregion Event handling

        private void CmbHolding_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs e)
        {
            this.SelectedHoldingValue = (string)e.NewValue;
        }

        /// <summary>
        /// Turns lookup results into row view models. Codes whose Id already appears in the list
        /// are skipped; results are not checked against each other, so a duplicate Id within
        /// CustomerCodes is added twice.
        /// </summary>
        private void UpdateDistributorInstitutionViewModels(List<DistribInstCodeDto> CustomerCodes)
        {
            List<CustomerCodeViewModel> lstNewCustCodeViewmodels = new List<CustomerCodeViewModel>();
            foreach (var code in CustomerCodes)
            {
                if (!this.ViewModel.DistributorInstitutionViewModels.Any(x => x.Selected?.Id == code.Id)) //jiný kod
                {
                    var cusCodeViewModel = new CustomerCodeViewModel();
                    cusCodeViewModel.CustomerCode = code.Code;
                    // The row's distributor comes from the global Distributors enumeration table,
                    // looked up by the code's DistributorId rather than from the buffer.
                    cusCodeViewModel.Distributor = ((ObjectWithIdEnumerationTable<Distributors, DistributorDto>)AbstractEnumerationTable<Distributors, DistributorDto>.ET)[code.DistributorId];
                    cusCodeViewModel.Selected = code;
                    if (NewCustomer.SelectedDate.HasValue)
                    {
                        cusCodeViewModel.ValidFrom = NewCustomer.SelectedDate.Value.ToUtcDate();
                    }
                    lstNewCustCodeViewmodels.Add(cusCodeViewModel);
                }
            }
            // The rows are built outside the lock and added in one AddRange, so the lock is held
            // only for the insert.
            lock (this.ViewModel.SyncLock)
            {
                this.ViewModel.DistributorInstitutionViewModels.AddRange(lstNewCustCodeViewmodels);
            }
            // Clears every bulk source and its combo text so the next Add does not repeat the same
            // lookup. Each null assignment refreshes the commands through its setter.
            this.NewInstitution.SelectedInstitution = null;
            SelectedChain1Value = null;
            this.CmbChain1.Text = "";
            SelectedChain2Value = null;
            this.CmbChain2.Text = "";
            SelectedHoldingValue = null;
            this.CmbHolding.Text = "";
            this._canExecute.Refresh();
            // Resets the view model's updating flag after the bulk insert. This method never sets
            // it to true itself.
            this.ViewModel.IsUpdating_DistributorInstitutionViewModels = false;
        }

        private void CmbChain2_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs e)
        {
            this.SelectedChain2Value = (string)e.NewValue;
        }

        private void CmbChain1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs e)
        {
            this.SelectedChain1Value = (string)e.NewValue;
        }
    }
}
