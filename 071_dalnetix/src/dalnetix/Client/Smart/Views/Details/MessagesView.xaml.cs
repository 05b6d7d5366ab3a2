/*
 * Binds a message grid to its view model. Editing, adding and deleting rows are allowed only when
 * the view model's CanEdit is true. Activating a row makes its message the active message,
 * double-clicking a row runs the read command, and the export button passes the grid to the Excel
 * export service.
 */
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace dalnetix.Client.Smart.Views.Details;

/// <summary>
/// Interaction logic for MessagesView.xaml
/// </summary>
public partial class MessagesView : UserControl, IBaseControl<MessagesViewModel>, IBaseControl
{
    public MessagesView()
    {
        InitializeComponent();

        // DataContext must already hold a MessagesViewModel here, because ViewModel casts it and
        // reads CanEdit straight after InitializeComponent.
        Grid.FieldLayoutSettings.AllowDelete = ViewModel.CanEdit;
        Grid.FieldLayoutSettings.AllowAddNew = ViewModel.CanEdit;
        Grid.FieldSettings.AllowEdit = ViewModel.CanEdit;
    }

    public void Initialize(params object?[] parameters)
    {
    }

    public MessagesViewModel ViewModel => (MessagesViewModel)DataContext;

    private void Grid_OnRecordActivated(object? sender, RecordActivatedEventArgs e)
    {
        // Records that are not data records yield null.
        ViewModel.ActiveMessage = (e.Record as Infragistics.Windows.DataPresenter.DataRecord)?.DataItem as MessageViewModel;
    }

    private void Grid_OnSelectedItemsChanged(object? sender, SelectedItemsChangedEventArgs e)
    {
    }

    private void DataRecordPresenter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (ViewModel.ReadCommand.CanExecute(null))
        {
            ViewModel.ReadCommand.Execute(null);
        }
    }

    private void ExportButton_OnClick(object sender, RoutedEventArgs e)
    {
        CommonExcelServices.ExportToExcel(Grid);
    }
}
