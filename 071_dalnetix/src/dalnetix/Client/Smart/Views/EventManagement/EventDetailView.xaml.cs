/*
 * Code-behind for a window that edits one event. It adds save buttons for the event and for the
 * selected attendee, shows the attendee detail only while an attendee is selected, and turns grid
 * add, update and delete events into entity-change notifications on the view model's lists. The
 * view model is the DataContext, and the constructor already reads it, so the DataContext must be
 * a non-null EventDetailViewModel once InitializeComponent returns. Each grid handler checks the
 * row's runtime type and routes it to Budgets, Expenses, AttendeeExpenses or UserGroups. Rows of
 * any other type are ignored.
 */
namespace dalnetix.Client.Smart.Views.EventManagement
{
    using System.ComponentModel;
    using System.Windows;
    using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
    using dalnetix.Client.Smart.Shared;
    using dalnetix.Client.Smart.Views.EventManagement.ViewModel;
    using dalnetix.Client.Win.SharedResources;
    using dalnetix.Client.Win.SharedStrings.Resources;
    using dalnetix.Core.Values.EventManagement;
    using Infragistics.Windows.DataPresenter.Events;

    /// <summary>
    /// Interaction logic for EventDetailView.xaml
    /// </summary>
    public partial class EventDetailView
    {
        /// <summary>
        /// A typed view over DataContext. The getter casts, so it throws InvalidCastException if
        /// DataContext holds another type, and it returns null while DataContext is unset.
        /// </summary>
        public EventDetailViewModel ViewModel
        {
            get => (EventDetailViewModel)DataContext;
            set => DataContext = value;
        }

        public EventDetailView()
        {
            Shared.UserProfilesEditor.DummyMethod(); //must add this to ANY control that uses ElementHost, so that all its dependencies are included in the build
            // Lets keyboard input reach this WPF window when it is shown modelessly from a Windows
            // Forms message loop.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(this);

            InitializeComponent();
            // This must run after InitializeComponent, because it uses the toolbars declared in
            // XAML and the view model set up there.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // ViewModel is read only here, so the save commands come from whichever view model is
            // the DataContext at construction.
            tlbAttendeeDetail.AddButton(Strings.tbData_Save, ImageListFRM.Instance.ilstGetImageFromName("Save.png"),
                                        this.ViewModel.SaveAttendeeCmd);

            tlbMain.AddButton(Strings.tbData_Save, ImageListFRM.Instance.ilstGetImageFromName("Save.png"),
                                        this.ViewModel.SaveEventCmd);
        }

        private void Window_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Runs on every DataContext change and subscribes to the new view model. The new value
            // must be a non-null EventDetailViewModel, or this line throws.
            this.ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as literal strings, so renaming SelectedAttendee or
            // AvailableActions in the view model silently stops these cases from firing.
            switch (e.PropertyName)
            {
                case "AvailableActions":
                    this.RefreshToolbar();
                    break;
                case "SelectedAttendee":
                    // Hidden rather than Collapsed keeps the detail grid's layout space reserved
                    // while no attendee is selected, so the window does not reflow.
                    this.grdAttendeeDetail.Visibility = ViewModel.SelectedAttendee == null ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    break;
            }
        }

        private void RefreshToolbar()
        {
        }

        /// <summary>
        /// Passes the original sender and only the requested state on to the view model; the rest
        /// of the event arguments are dropped.
        /// </summary>
        private void StateShiftRequested(object sender, Shared.StateShiftRequestedEventArgs e)
        {
            this.ViewModel.StateShiftRequested(sender, e.RequestedState);
        }

        /// <summary>
        /// The checks run in order and the first type match wins. For example, adding an
        /// EventExpenseVO row calls Expenses.OnEntityChanged with EntityAdded and the new item.
        /// </summary>
        private void XamDataGrid_RecordAdded(object sender, RecordAddedEventArgs e)
        {
            if (e.Record.DataItem is EventBudgetVO)
            {
                this.ViewModel.Budgets.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityActions.EntityAdded, e.Record.DataItem as EventBudgetVO));
            }
            else if (e.Record.DataItem is EventExpenseVO)
            {
                this.ViewModel.Expenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityActions.EntityAdded, e.Record.DataItem as EventExpenseVO));
            }
            else if (e.Record.DataItem is dalnetix.Transport.EventManagement.AttendeeExpenseDTO)
            {
                this.ViewModel.AttendeeExpenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityActions.EntityAdded, e.Record.DataItem as dalnetix.Transport.EventManagement.AttendeeExpenseDTO));
            }
            else if (e.Record.DataItem is EventUserGroupAssignmentVO)
            {
                this.ViewModel.UserGroups.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityActions.EntityAdded, e.Record.DataItem as EventUserGroupAssignmentVO));
            }
        }

        /// <summary>
        /// Uses the same type dispatch as RecordAdded, but reports EntityChanged after the grid
        /// commits an edited record.
        /// </summary>
        private void XamDataGrid_RecordUpdated(object sender, RecordUpdatedEventArgs e)
        {
            if (e.Record.DataItem is EventBudgetVO)
            {
                this.ViewModel.Budgets.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityActions.EntityChanged, e.Record.DataItem as EventBudgetVO));
            }
            else if (e.Record.DataItem is EventExpenseVO)
            {
                this.ViewModel.Expenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityActions.EntityChanged, e.Record.DataItem as EventExpenseVO));
            }
            else if (e.Record.DataItem is dalnetix.Transport.EventManagement.AttendeeExpenseDTO)
            {
                this.ViewModel.AttendeeExpenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityActions.EntityChanged, e.Record.DataItem as dalnetix.Transport.EventManagement.AttendeeExpenseDTO));
            }
            else if (e.Record.DataItem is EventUserGroupAssignmentVO)
            {
                this.ViewModel.UserGroups.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityActions.EntityChanged, e.Record.DataItem as EventUserGroupAssignmentVO));
            }
        }

        /// <summary>
        /// Only a single-record deletion is handled. With a null collection or several records, the
        /// method returns before touching the prompt, so the grid's own confirmation and behaviour
        /// apply unchanged.
        /// </summary>
        private void XamDataGrid_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            if (e.Records == null || e.Records.Count != 1)
            {
                return;
            }

            // Turns off the grid's built-in confirmation, so the user sees only the application
            // message box below.
            e.DisplayPromptMessage = false;
            if (AppMessageBox.Show(
                    "Would you like to delete this record?",
                    "Prompt",
                    MessageBoxButton.YesNo) ==
                MessageBoxResult.No)
            {
                // Answering No cancels the event, so the grid keeps the record.
                e.Cancel = true;
                return;
            }

            // The item checked and passed on is the presenter's ActiveDataItem, not
            // e.Records[0].DataItem. Because this is the Deleting event, the list is notified
            // before the grid removes the row.
            if (e.Records[0].DataPresenter.ActiveDataItem is EventBudgetVO)
            {
                this.ViewModel.Budgets.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventBudgetVO>.EntityActions.EntityDeleted, e.Records[0].DataPresenter.ActiveDataItem as EventBudgetVO));
            }
            else if (e.Records[0].DataPresenter.ActiveDataItem is EventExpenseVO)
            {
                this.ViewModel.Expenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventExpenseVO>.EntityActions.EntityDeleted, e.Records[0].DataPresenter.ActiveDataItem as EventExpenseVO));
            }
            else if (e.Records[0].DataPresenter.ActiveDataItem is dalnetix.Transport.EventManagement.AttendeeExpenseDTO)
            {
                this.ViewModel.AttendeeExpenses.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<dalnetix.Transport.EventManagement.AttendeeExpenseDTO>.EntityActions.EntityDeleted, e.Records[0].DataPresenter.ActiveDataItem as dalnetix.Transport.EventManagement.AttendeeExpenseDTO));
            }
            else if (e.Records[0].DataPresenter.ActiveDataItem is EventUserGroupAssignmentVO)
            {
                this.ViewModel.UserGroups.OnEntityChanged(sender, new Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityChangedEventArgs(Welvolor.Common.Utils.EnhancedBindingList<EventUserGroupAssignmentVO>.EntityActions.EntityDeleted, e.Records[0].DataPresenter.ActiveDataItem as EventUserGroupAssignmentVO));
            }
        }
    }
}
