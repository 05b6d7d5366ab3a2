/*
 * Code-behind for the event list window. It builds the main toolbar from the view model's
 * permitted actions and state shifts, and it mirrors the grid's active row into the view model's
 * SelectedEvent. It opens EventDetailView modally to edit the selected event, or modelessly for a
 * new event created by a state shift. The toolbar commands are created once at construction; the
 * edit button's enabled state is rechecked through _selectedEventCanExecute after each selection
 * change.
 */
namespace dalnetix.Client.Smart.Views.EventManagement
{
    using System;
    using System.Reactive.Linq;
    using System.Windows.Input;
    using dalnetix.Client.Presentation.Shared;
    using dalnetix.Client.Smart.Shared;
    using dalnetix.Client.Smart.Views.EventManagement.ViewModel;
    using dalnetix.Client.Win.SharedResources;
    using dalnetix.Client.Win.SharedStrings.Resources;
    using Infragistics.Windows.DataPresenter.Events;
    using ReactiveUI;
    using DataRecord = Infragistics.Windows.DataPresenter.DataRecord;

    /// <summary>
    /// Interaction logic for EventManagementView.xaml
    /// </summary>
    public partial class EventManagementView
    {
        public EventManagementViewModel ViewModel
        {
            get => (EventManagementViewModel)DataContext;
            set => DataContext = value;
        }

        /// <summary>
        /// Shared by the edit command's enabled condition; it is refreshed at the end of
        /// XamDataGrid_SelectedItemsChanged.
        /// </summary>
        private readonly CanExecuteRequery _selectedEventCanExecute = new();

        public EventManagementView()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer, this returns before ViewModel is dereferenced.
            if (Extensions.IsDesignMode())
            {
                return;
            }

            // Export is enabled only while ViewModel.Data is non-null; WhenAnyValue re-evaluates
            // this whenever Data changes.
            this.ExportToExcelCmd = ReactiveCommand.Create(ExportToExcel, this.ViewModel.WhenAnyValue(x => x.Data).Select(data => data != null));
            this.ExecuteFSMCmd = ReactiveCommand.Create<object>(ExecuteFSM);

            // AvailableActions is checked once here, so later changes to it neither add nor remove
            // buttons.
            if (this.ViewModel.AvailableActions.Contains(EventManagementActions.ViewEvent))
            {
                var viewCmd = ReactiveCommand.Create(this.ShowDetail, _selectedEventCanExecute.When(() => this.ViewModel.SelectedEvent != null));
                tlbMain.AddButton(Strings.tbData_Edit, ImageListFRM.Instance.ilstGetImageFromName("Edit.png"), viewCmd);
            }

            if (this.ViewModel.AvailableActions.Contains(EventManagementActions.Print))
            {
                tlbMain.AddButton(Strings.toolExcelExport,
                    ImageListFRM.Instance.ilstGetImageFromName("Export.png"), this.ExportToExcelCmd);
            }

            foreach (var stateShift in this.ViewModel.StateShifts)
            {
                // Every state-shift button shares ExecuteFSMCmd and gets its StateShiftVO, and
                // ExecuteFSM ignores any parameter of another type.
                tlbMain.AddButton(stateShift.Name, ImageListFRM.Instance.ilstGetImageFromName(stateShift.IconName), this.ExecuteFSMCmd, stateShift);
            }
        }

        private ICommand ExportToExcelCmd { get; set; }
        private ICommand ExecuteFSMCmd { get; set; }

        /// <summary>Exports the rows the grid shows to an Excel file the user picks.</summary>
        private void ExportToExcel()
        {
            welvolor.dalnetix.Client.Win.Base.Services.CommonExcelServices.ExportToExcel(this.grdData);
        }

        private void ExecuteFSM(object param)
        {
            if (param == null || !(param is welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO))
            {
                return;
            }

            // ShiftActionKey can hold several keys separated by '|', and only "CREATE_NEW" acts.
            // For example, "CREATE_NEW|X" opens one new event window, and a key listing CREATE_NEW
            // twice opens two.
            foreach (string key in ((welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO)param).ShiftActionKey.Split('|'))
            {
                if (key == "CREATE_NEW")
                {
                    // The new event starts in the shift's target state, StateTo.Id, and replaces
                    // the current selection.
                    ViewModel.SelectedEvent = ViewModel.CreateNewEvent(
                        new dalnetix.Core.Values.EventManagement.EventStateVO(((welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO)param).StateTo.Id));

                    var viewFrame = new EventDetailView()
                    {
                        ViewModel = { Event = this.ViewModel.SelectedEvent }
                    };

                    // Show is modeless, so unlike ShowDetail the list is not searched again
                    // afterwards.
                    viewFrame.Show();
                }
            }
        }

        private void ShowDetail()
        {
            var viewFrame = new EventDetailView()
            {
                ViewModel = { Event = this.ViewModel.SelectedEvent }
            };

            // ShowDialog returns bool?, and only an explicit true re-runs the search; false or
            // null leaves the list as it is.
            var result = viewFrame.ShowDialog();
            if (result != null && result.Value)
            {
                ViewModel.SearchCmd.Execute(null);
            }
        }

        private void XamDataGrid_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            if (grdData.ActiveRecord != null && grdData.ActiveRecord is DataRecord)
            {
                // SelectedEvent becomes a new EventDTO built only from the GUID in cell "ID_0220".
                // A null cell value throws NullReferenceException, and text that is not a GUID
                // throws FormatException.
                this.ViewModel.SelectedEvent = new dalnetix.Transport.EventManagement.EventDTO(
                    new Guid(((DataRecord)grdData.ActiveRecord).Cells["ID_0220"].Value.ToString()));
            }
            else
            {
                // No active record, or one that is not a DataRecord, clears the selection.
                this.ViewModel.SelectedEvent = null;
            }
            _selectedEventCanExecute.Refresh();
        }
    }
}
