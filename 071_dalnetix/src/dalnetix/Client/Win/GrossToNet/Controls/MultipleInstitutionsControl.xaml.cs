/*
 * Lets the user add institutions one at a time to the view model's
 * DistributorInstitutionViewModels collection, and remove selected rows from it. The constructor
 * builds two ReactiveCommands whose can-execute predicates are registered with one shared
 * CanExecuteRequery. Refresh is called on it whenever NewInstitution is replaced, when its
 * SelectedInstitution property changes, or when the list selection changes. Adding wraps the
 * institution in a row with no distributor or customer code, skips institutions already listed,
 * and then starts over with a fresh InstitutionDto.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using ReactiveUI;
using CanExecuteRequery = dalnetix.Client.Presentation.Shared.CanExecuteRequery;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    public partial class MultipleInstitutionsControl : UserControl
    {
        /// <summary>
        /// Backing field for NewInstitution. The setter attaches the PropertyChanged handler to
        /// each non-null value it is given.
        /// </summary>
        private InstitutionDto _newInstitution;
        private readonly CanExecuteRequery _canExecute = new CanExecuteRequery();

        /// <summary>
        /// The cast throws if DataContext holds some other type, and yields null if DataContext is
        /// unset.
        /// </summary>
        private IMultipleCustomersViewModel ViewModel => (IMultipleCustomersViewModel)DataContext;
        public InstitutionDto NewInstitution
        {
            get => _newInstitution;
            set
            {
                _newInstitution = value;

                if (value != null)
                {
                    value.PropertyChanged += NewInstitutionPropertyChanged;
                }

                // The add predicate reads NewInstitution.Id, so swapping the object must trigger a
                // re-check of the commands.
                _canExecute.Refresh();
            }
        }

        public MultipleInstitutionsControl()
        {
            // Add is enabled only while NewInstitution is non-null and has a non-empty Id.
            AddNewCustomerCommand = ReactiveCommand.Create(() =>
            {
                if (NewInstitution != null)
                {
                    UpdateDistributorInstitutionViewModels(NewInstitution);
                }
            }, _canExecute.When(() => NewInstitution != null && NewInstitution.Id != Guid.Empty));

            RemoveCustomerCommand = ReactiveCommand.Create(() =>
            {
                // ToList takes a snapshot of the selection, so removing rows cannot change the
                // sequence being enumerated.
                foreach (var dto in ListItems.SelectedItems.Cast<CustomerCodeViewModel>().ToList())
                {
                    // Rows are matched by InstitutionId, not by reference. Only the first match is
                    // removed for each selected row.
                    var o = ViewModel.DistributorInstitutionViewModels.FirstOrDefault(x => x.Selected.InstitutionId == dto.Selected.InstitutionId);

                    if (o != null)
                    {
                        ViewModel.DistributorInstitutionViewModels.Remove(o);
                    }
                }
            }, _canExecute.When(() => ListItems != null && ListItems.SelectedItem != null));

            // NewInstitution is set before InitializeComponent, so bindings created from the XAML
            // see a non-null object.
            NewInstitution = new InstitutionDto();
            InitializeComponent();
        }

        public ReactiveCommand<Unit, Unit> AddNewCustomerCommand { get; private set; }
        public ReactiveCommand<Unit, Unit> RemoveCustomerCommand { get; private set; }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (NewInstitution != null)
            {
                NewInstitution.PropertyChanged -= NewInstitutionPropertyChanged;
            }
        }

        private void NewCustomerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selected")
            {
                _canExecute.Refresh();
            }
        }

        private void NewInstitutionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to SelectedInstitution re-checks the commands. Other property changes
            // are ignored.
            if (e.PropertyName == "SelectedInstitution")
            {
                _canExecute.Refresh();
            }
        }

        private void Items_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _canExecute.Refresh();
        }

        private void UpdateDistributorInstitutionViewModels(InstitutionDto inst)
        {
            // Selected?. keeps rows without a Selected value from throwing. Such rows never count
            // as duplicates.
            var any = ViewModel.DistributorInstitutionViewModels.Any(x => x.Selected?.InstitutionId == inst.Id);

            // Example: if an institution with the same Id is already in the list, nothing is added
            // and NewInstitution keeps its value.
            if (any) return;

            var newDTO = new CustomerCodeViewModel
            {
                CustomerCode = null,
                Distributor = null,
                Selected = new DistribInstCodeDto { Institution = inst, InstitutionId = inst.Id }
            };

            ViewModel.DistributorInstitutionViewModels.Add(newDTO);
            // Replacing NewInstitution clears the picker for the next entry. The setter also hooks
            // the handler onto the new object.
            NewInstitution = new InstitutionDto();
            _canExecute.Refresh();
        }
    }
}
