/*
 * Hosts an editable Infragistics grid of distributor-institution rows. Its add, delete and edit
 * rights follow the view model's CanEdit flag. Deletes and edits are turned into value objects and
 * sent to the view model before the grid commits them, and a non-empty error string from the view
 * model shows a message and vetoes the grid change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Smart.Views.Details;

public partial class DistributorMappingView : UserControl, IBaseControl<SdpReportingViewModel>
{
    public DistributorMappingView()
    {
        InitializeComponent();
        Grid.FieldLayoutSettings.AllowDelete  = ViewModel.CanEdit;
        Grid.FieldLayoutSettings.AllowAddNew  = ViewModel.CanEdit;
        Grid.FieldSettings.AllowEdit          = ViewModel.CanEdit;
        // The IdNo1 column is collapsed rather than hidden, so it takes no room when ShowIdNo1 is
        // false.
        Grid.FieldLayouts[0].Fields["IdNo1"].Visibility = ViewModel.ShowIdNo1 ? Visibility.Visible : Visibility.Collapsed;
    }

    public void Initialize(params object[] parameters)
    {
    }

    public SdpReportingViewModel ViewModel => (SdpReportingViewModel)DataContext;

    private void Grid_OnRecordsDeleting(object sender, Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs e)
    {
        // Only data records whose item is a DistributorInstitutionViewModel are passed on; the
        // OfType filters drop other record kinds in the selection.
        var deletedItems = e.Records.OfType<Infragistics.Windows.DataPresenter.DataRecord>()
            .Select(r => r.DataItem).OfType<DistributorInstitutionViewModel>().ToList();

        var error = ViewModel.DeleteItems(deletedItems.Select(x => x.CreateVO()).ToList());
        if (!string.IsNullOrEmpty(error))
        {
            AppMessageBox.Show(error, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            // Cancelling keeps the rows in the grid, since the view model reported that the delete
            // failed.
            e.Cancel = true;
        }
        
    }

    private void Grid_OnRecordUpdating(object sender, Infragistics.Windows.DataPresenter.Events.RecordUpdatingEventArgs e)
    {
        var editedItem = (e.Record.DataItem as DistributorInstitutionViewModel);
        var error = ViewModel.UpdateItem(editedItem.CreateVO());
        if (!string.IsNullOrEmpty(error))
        {
            AppMessageBox.Show(error, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            // Discards the user's edits, so the row shows its earlier values again.
            e.Action = Infragistics.Windows.DataPresenter.RecordUpdatingAction.CancelUpdateDiscardChanges;
        }
        
    }

    private void Grid_OnRecordsDeleted(object sender, Infragistics.Windows.DataPresenter.Events.RecordsDeletedEventArgs e)
    {
    }
}
