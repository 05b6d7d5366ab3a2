/*
 * View model for an event's detail screen. It loads an event with its attendees, budgets, expenses
 * and user-group assignments into bindable lists, and it writes each grid add, change or delete
 * straight through a business object. It also drives state-machine shifts for the event and for
 * the selected attendee. Setting Event is the entry point: it ensures the event is loaded, reloads
 * next states, rights and lists, and attaches change handlers to the new lists. A CREATE_NEW shift
 * on an attendee toolbar stores a template and opens a person search; when that search completes
 * with a matching token, one saved attendee is created per newly chosen person.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using ReactiveUI;
using Welvolor.Common.Utils;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Core.Objects.EventManagement;
using dalnetix.Core.Values.EventManagement;
using dalnetix.Transport.EventManagement;
using dalnetix.Transport.Shared;
using SectionType = welvolor.dalnetix.Core.Values.SectionType;

namespace dalnetix.Client.Smart.Views.EventManagement.ViewModel
{
    public partial class EventDetailViewModel: ReactiveObject
    {
        #region Lists
        /// <summary>
        /// Shared lookup lists, sorted by Name, filled once by the static constructor. They stay
        /// null in design mode or if loading throws.
        /// </summary>
        public static List<GroupVO> AvailableUserGroups { get; }
        /// <summary>
        /// Expense entry types sorted by SortNo. If this load throws after the group list has
        /// loaded, the group list is set and this one stays null.
        /// </summary>
        public static List<EntryTypeVO> ExpenseTypes { get; }

        static EventDetailViewModel()
        {
            // In the designer no data is loaded, so both lists stay null.
            if (Extensions.IsDesignMode()) return;

            try
            {
                AvailableUserGroups = GroupBO.List().OrderBy((g) => g.Name).ToList();
                ExpenseTypes = ExpenseDiaryEntryTypeSL.Instance.Expenses.OrderBy((t) => t.SortNo).ToList();
            }
            catch (Exception ex)
            {
                // A load failure is reported rather than rethrown, so the type still initializes
                // with whichever lists were assigned.
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion Lists

        #region Constructors
        public EventDetailViewModel()
        {
            // In design mode no commands are created, so every command property stays null.
            if (Extensions.IsDesignMode()) return;

            // Enabled only while the current event reports CanEdit; the predicate is re-checked
            // whenever _canExecute.Refresh() runs.
            SaveEventCmd = ReactiveCommand.Create(SaveEvent, _canExecute.When(() => Event?.CanEdit == true));
            PrintToTemplateCmd = ReactiveCommand.Create(PrintToTemplate);
            EventStateChangedCmd = ReactiveCommand.Create(LoadEventNextStates);
            AttendeeStateChangedCmd = ReactiveCommand.Create(LoadAttendeeNextStates);
            // Enabled only when an attendee is selected and that attendee reports CanEdit.
            SaveAttendeeCmd = ReactiveCommand.Create(SaveAttendee, _canExecute.When(() =>
            {
                return (SelectedAttendee != null) && (SelectedAttendee.CanEdit);
            }));

            // The listener's handler is fixed here, but it is subscribed to GuiRequestor only for
            // the duration of each person lookup.
            _browsePersonDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(browsePerson_DialogCompletedExt);

            // _event starts as an empty EventDTO, so rights are loaded for it before any real
            // event is assigned.
            ReloadRights();
            // Initial attendee shifts are loaded once and do not depend on the event.
            LoadAttendeesInitialStates();
        }
        #endregion Constructors

        #region Private fields
        EventDTO _event = new EventDTO();
        EnhancedBindingList<AttendeeWithRightsDTO> _attendees = new EnhancedBindingList<AttendeeWithRightsDTO>();
        EnhancedBindingList<EventUserGroupAssignmentVO> _userGroups = new EnhancedBindingList<EventUserGroupAssignmentVO>();
        EnhancedBindingList<EventBudgetVO> _budgets = new EnhancedBindingList<EventBudgetVO>();
        EnhancedBindingList<EventExpenseVO> _expenses = new EnhancedBindingList<EventExpenseVO>();
        EnhancedBindingList<AttendeeExpenseDTO> _attendeeExpenses = new EnhancedBindingList<AttendeeExpenseDTO>();
        BindingList<UserProfileValueVO> _details = new BindingList<UserProfileValueVO>();
        /// <summary>
        /// Shared requery source; the enable predicates of both ReactiveCommands re-evaluate when
        /// it is refreshed.
        /// </summary>
        readonly CanExecuteRequery _canExecute = new CanExecuteRequery();
        /// <summary>
        /// Holds the token of the current person search, so that completions of other dialogs can
        /// be told apart.
        /// </summary>
        readonly GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();

        List<EventManagementActions> _availableActions;
        List<StateShiftVO> _eventNextStates;
        List<StateShiftVO> _attendeeInitialStates;
        List<StateShiftVO> _attendeeNextStates;
        /// <summary>
        /// Template for attendees created from a person search. CreateNew sets it before the search
        /// opens, and the completion handler copies its state, event and owner.
        /// </summary>
        AttendeeWithRightsDTO _requestingAttendee;
        #endregion Private fields

        #region Properties
        public EventDTO Event
        {
            get => _event;
            set
            {
                // Assigning the same reference again does nothing, so the lists are not reloaded.
                if (_event == value) return;
                // The stored event is the one returned by EnsureLoaded, not necessarily the
                // instance that was passed in.
                value =  EventBO.EnsureLoaded(value, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine);
                _event = value;
                this.RaisePropertyChanged();
                // Reloads are done after the change notification and before IsEventSaved is raised
                // and the commands are re-checked, so both see the new event's rights and lists.
                ReloadEventDetail();

                this.RaisePropertyChanged(nameof(IsEventSaved));
                _canExecute.Refresh();
            }
        }

        /// <summary>
        /// A fresh value object is built from Event on every read; the grid handlers use it to link
        /// new rows to this event.
        /// </summary>
        public EventVO EventValueObject { get => EventBO.CreateVOFromDTO(Event); }

        private AttendeeWithRightsDTO _selectedAttendee;
        public AttendeeWithRightsDTO SelectedAttendee
        {
            get => _selectedAttendee;
            set
            {
                if (_selectedAttendee == value) return;
                // Expenses are fetched only the first time an attendee is selected and then cached
                // on the attendee itself.
                if (value != null && value.Expenses == null)
                {
                    value.Expenses = EventExpenseBO.ListForAttendee(value);
                }

                // A new list and handler subscription are made on every selection change; clearing
                // the selection leaves an empty expense list.
                AttendeeExpenses = value != null ? new EnhancedBindingList<AttendeeExpenseDTO>(value.Expenses) : new EnhancedBindingList<AttendeeExpenseDTO>();
                AttendeeExpenses.OnEntityChangedMessageHandler += AttendeeExpenses_OnEntityChangedMessageHandler;

                // Assigned before LoadAttendeeNextStates so that the shifts are computed for the
                // new selection.
                _selectedAttendee = value;

                // When the selection becomes null this returns early, so AttendeeNextStates keeps
                // the previous attendee's shifts.
                LoadAttendeeNextStates();
                _canExecute.Refresh();
                this.RaisePropertyChanged();
            }
        }
        public AttendeeVO SelectedAttendeeValueObject { get => AttendeeBO.CreateVOFromAttendeeWithRightsDTO(SelectedAttendee); }
        public EnhancedBindingList<AttendeeWithRightsDTO> Attendees
        {
            get => _attendees;
            set
            {
                if (_attendees == value) return;
                _attendees = value;
                this.RaisePropertyChanged();
            }
        }
        public EnhancedBindingList<EventUserGroupAssignmentVO> UserGroups
        {
            get => _userGroups;
            set
            {
                if (_userGroups == value) return;
                _userGroups = value;
                this.RaisePropertyChanged();
            }
        }
        public EnhancedBindingList<EventBudgetVO> Budgets
        {
            get => _budgets;
            set
            {
                if (_budgets == value) return;
                _budgets = value;
                this.RaisePropertyChanged();
            }
        }
        public EnhancedBindingList<EventExpenseVO> Expenses
        {
            get => _expenses;
            set
            {
                if (_expenses == value) return;
                _expenses = value;
                this.RaisePropertyChanged();
            }
        }
        public EnhancedBindingList<AttendeeExpenseDTO> AttendeeExpenses
        {
            get => _attendeeExpenses;
            set
            {
                if (_attendeeExpenses == value) return;
                _attendeeExpenses = value;
                this.RaisePropertyChanged();
            }
        }
        public BindingList<UserProfileValueVO> Details
        {
            get => _details;
            set
            {
                if (_details == value) return;
                _details = value;
                this.RaisePropertyChanged();
            }
        }

        public List<EventManagementActions> AvailableActions
        {
            get => _availableActions;
            private set
            {
                if (_availableActions == value) return;
                _availableActions = value;
                this.RaisePropertyChanged();
            }
        }
        public List<StateShiftVO> EventNextStates
        {
            get => _eventNextStates;
            set
            {
                if (_eventNextStates == value) return;
                _eventNextStates = value;
                this.RaisePropertyChanged();
            }
        }
        public List<StateShiftVO> AttendeeInitialStates
        {
            get => _attendeeInitialStates;
            set
            {
                if (_attendeeInitialStates == value) return;
                _attendeeInitialStates = value;
                this.RaisePropertyChanged();
            }
        }
        public List<StateShiftVO> AttendeeNextStates
        {
            get => _attendeeNextStates;
            set
            {
                if (_attendeeNextStates == value) return;
                _attendeeNextStates = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True only if an event is set, has been saved, and the user may view it.
        /// </summary>
        public bool IsEventSaved { get => (Event != null) && (Event.IsSaved) && (Event.CanView);  }
        #endregion Properties

        private void ReloadRights()
        {
            // Guards the null case; rights are loaded onto the event object itself.
            if (Event == null) return;

            EventBO.LoadRights(Event, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine);
        }

        public ReactiveCommand<Unit, Unit> SaveEventCmd { get; private set; }
        private void SaveEvent()
        {
            // An empty or null error string means the event is valid; otherwise the messages are
            // shown and nothing is saved.
            var errors = ValidationHelper.GetValidationErrors(Event);
            if (!string.IsNullOrEmpty(errors))
            {
                AppMessageBox.Show(errors, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var eboEvent = new EventBO(Event);
            eboEvent.Save(AppSession.Instance.CurrentUser.Values);
            // IsSaved is set on the client only after Save returns without throwing, and the
            // notification then updates bound controls.
            Event.IsSaved = true;

            this.RaisePropertyChanged(nameof(IsEventSaved));
        }

        public ICommand PrintToTemplateCmd { get; private set; }

        public ICommand EventStateChangedCmd { get; private set; }
        public ICommand AttendeeStateChangedCmd { get; private set; }
        public ICommand RequestNewAttendeeCmd { get; private set; }

        public ReactiveCommand<Unit, Unit> SaveAttendeeCmd { get; private set; }

        private void RequestPersonLookup()
        {
            try
            {
                // A new token is issued for each search, so a late completion from an earlier
                // search is ignored by the token check.
                _browsePersonDL.NewToken();
                // The handler is subscribed per search and removed again in
                // browsePerson_DialogCompletedExt.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                // The argument array passes true, the listener token, the "person" search kind,
                // and the request to be notified through the extended completion event.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM,
                    new object[] { true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt });
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // GuiRequestor notifies all subscribers, so completions carrying another token are
                // dropped here and the handler stays subscribed.
                if (!e.Token.Equals(_browsePersonDL.Token)) return;

                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;

                // selected a person
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    // The first parameter is expected to hold the chosen persons as PersonBO
                    // instances.
                    foreach (PersonBO bo in (ArrayList)e.Parameters[0])
                    {
                        // A person who already has an attendee in this event is skipped, so
                        // choosing the same person twice adds only one row.
                        if (Attendees.FirstOrDefault(att => bo.Values.Id.Equals(att.PersonId)) == null)
                        {
                            bo.ensureLoaded(false, false, false);
                            // Every new person gets its own attendee, copied from the
                            // _requestingAttendee template prepared by CreateNew.
                            var attendee = new AttendeeWithRightsDTO()
                            {
                                StateId = _requestingAttendee.StateId,
                                StateName = _requestingAttendee.StateName,
                                Event = _requestingAttendee.Event,
                                OwnerId = _requestingAttendee.OwnerId,
                                PersonId = bo.Values.Id,
                                PersonSortName = bo.Values.SortName
                            };

                            // Each attendee is saved and its rights are loaded before it is added,
                            // so the grid shows it with its rights already set.
                            AttendeeBO.Save(attendee, AppSession.Instance.CurrentUser.Values);
                            AttendeeBO.LoadRights(attendee, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine);
                            Attendees.Add(attendee);
                            // Selecting each new attendee in turn leaves the last one created
                            // selected, with its expenses and next shifts loaded.
                            SelectedAttendee = attendee;
                        }
                    }
                }

                // unsubscribe event
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        #region Input functions
        /// <summary>
        /// Handles a shift chosen on a state-machine toolbar. The toolbar's name decides whether
        /// the shift applies to the selected attendee or to the event.
        /// </summary>
        public void StateShiftRequested(object sender, StateShiftVO shift)
        {
            IStateMachine statefullObject;
            var toolbar = sender as StateMachineToolbar;
            if (toolbar == null) return;

            // With no attendee selected, an empty AttendeeBO is used; for a CREATE_NEW shift only
            // its type matters.
            if ((((FrameworkElement)toolbar).Name == "tlbAttendeeDetailShifts") || (((FrameworkElement)toolbar).Name == "tlbAttendee"))
                statefullObject = (SelectedAttendee != null) ? new AttendeeBO(SelectedAttendee) : new AttendeeBO();
            else
                statefullObject = new EventBO(Event);

            // The null check comes after the target is chosen, and returning here also skips the
            // state reloads below.
            if (shift == null) return;

            // Actions run in key order and the loop stops at the first that fails. For example,
            // "ASK_BEFORE_DISCARD|SWITCH_STATE" never switches the state if the user answers No.
            // Unknown keys leave success unchanged.
            string[] shiftActions = shift.ShiftActionKey.Split('|');
            var success = true;

            foreach (string s in shiftActions)
            {
                switch (s)
                {
                    case "ASK_BEFORE_DISCARD":
                        success = AskBeforeDiscard(statefullObject, shift);
                        break;
                    case "SWITCH_STATE":
                        success = SwitchState(statefullObject, shift);
                        break;
                    case "VERIFY":
                        success = Verify(statefullObject, shift);
                        break;
                    case "CREATE_NEW":
                        success = CreateNew(statefullObject, shift);
                        break;
                }

                if (!success) break;
            }

            // Both state lists are reloaded after any attempt, even one that failed or was
            // cancelled, so the toolbars reflect the current states.
            LoadEventNextStates();
            LoadAttendeeNextStates();
            _canExecute.Refresh();
        }

        private bool CreateNew(IStateMachine sender, StateShiftVO shift)
        {
            // Only attendee targets create anything; for an event target this is a no-op that
            // still reports success.
            if (sender is AttendeeBO)
            {
                // The template takes the shift's target state, the current event and the data
                // owner. The person is filled in later, per chosen person, by the completion
                // handler.
                _requestingAttendee = new AttendeeWithRightsDTO()
                {
                    StateId = shift.StateTo.Id,
                    StateName = shift.StateTo.TypeName,
                    Event = Event,
                    OwnerId = AppSession.Instance.DataOwnerUser.Values.Id
                };
                RequestPersonLookup();
            }
            // Returns true at once; attendees are created only when the search completes, after
            // the remaining actions of the shift have run.
            return true;
        }

        private bool AskBeforeDiscard(IStateMachine sender, StateShiftVO shift)
        {
            // Only a Yes answer lets the following actions of the shift run.
            return AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, "msgDiscardEvent", "Would you like to discard this entity?"),
                LocalizationHelper.Instance.getResString(this, "msgCaption", "Warning"), MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        private bool SwitchState(IStateMachine sender, StateShiftVO shift)
        {
            // For attendee targets the state change is applied to the selected attendee; otherwise
            // it is applied to the current event.
            if (sender is AttendeeBO)
                return sender.ChangeState(SelectedAttendee, shift, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine).Result == StateShiftResult.ShiftResult.Ok;
            return sender.ChangeState(Event, shift, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine).Result == StateShiftResult.ShiftResult.Ok;
        }

        private bool Verify(IStateMachine sender, StateShiftVO shift)
        {
            // Validation is done by the business object chosen in StateShiftRequested, and the
            // shift continues only on an Ok result.
            return sender.Validate().Result == StateShiftResult.ShiftResult.Ok;
        }
        #endregion Input functions

        #region Entity changes
        /// <summary>
        /// Prints the event into the first print template the user's roles assign to events
        /// (print right of the Events section); the filled document is shown.
        /// </summary>
        private void PrintToTemplate()
        {
            try
            {
                // Only the user's print roles for the Events section are passed in; ?. turns a
                // null result into no template.
                var template = PrintTemplateBO.FindTemplatesForRoles(AppSession.Instance.DataOwnerUser.Roles
                    .Where(p => p.Definition.ActionType == ActionType.Print && p.Definition.SectionType == SectionType.Events).ToList())
                    ?.FirstOrDefault();
                // With no template the user gets a warning and nothing is printed.
                if (template == null)
                {
                    AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, "msgNoPrintTemplate", "No print template is assigned to events."),
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The event id is passed along with the placeholder map, so the print is tied to
                // this event.
                welvolor.dalnetix.Client.Win.Base.Services.WordUtil.Print(true, false, BuildDictionaryForReplacements(), template, null, null, null, null, false, Event.Id);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>Placeholder-to-text map of the event and its attendees for the print template.</summary>
        private Dictionary<string, object> BuildDictionaryForReplacements()
        {
            // Null text fields become empty strings. PRINT_DATETIME uses the culture's full
            // date/time pattern. PLANNEDPRICE uses N2, so 1234.5 prints as 1,234.50 under en-US.
            // Attendee names are joined one per line in grid order.
            return new Dictionary<string, object>
            {
                { "[CURRENT_USER]", AppSession.Instance.CurrentUserName },
                { "[PRINT_DATETIME]", DateTime.Now.ToString("F") },
                { "[PRINT_ONLYDATE]", DateTime.Today.ToShortDateString() },
                { "[EVENT_NAME]", Event.Name ?? string.Empty },
                { "[EVENT_DESCRIPTION]", Event.Description ?? string.Empty },
                { "[EVENT_TYPE]", Event.TypeName ?? string.Empty },
                { "[EVENT_STATE]", Event.StateName ?? string.Empty },
                { "[EVENT_LOCATION]", Event.Location ?? string.Empty },
                { "[EVENT_DATESTART]", Event.DateStart.ToShortDateString() },
                { "[EVENT_DATEEND]", Event.DateEnd.ToShortDateString() },
                { "[EVENT_HEADCOUNT]", Event.HeadCount.ToString() },
                { "[EVENT_PLANNEDPRICE]", Event.PlannedPrice.ToString("N2") },
                { "[EVENT_ATTENDEES]", string.Join(Environment.NewLine, Attendees.Select(a => a.PersonSortName)) }
            };
        }

        /// <summary>
        /// Writes a budget the grid added, changed or deleted; new ones are tied to this event.
        /// </summary>
        private void Budgets_OnEntityChangedMessageHandler(object sender, EnhancedBindingList<EventBudgetVO>.EntityChangedEventArgs e)
        {
            // Notifications without an entity are ignored.
            if (e.Entity == null) return;
            // Only a delete notification deletes; added and changed rows are both saved.
            bool delete = e.Action == EnhancedBindingList<EventBudgetVO>.EntityActions.EntityDeleted;
            // ??= fills in the event only for rows that have none, so rows loaded for this event
            // keep their own link.
            e.Entity.Event ??= EventValueObject;
            var bo = new EventBudgetBO(e.Entity);
            // The chosen method is bound to this business object and run with the current user.
            ApplyEntityChange(delete ? bo.Delete : bo.Save);
        }

        /// <summary>
        /// Writes an event expense the grid added, changed or deleted; new ones are tied to this
        /// event and owned by the data owner.
        /// </summary>
        private void Expenses_OnEntityChangedMessageHandler(object sender, EnhancedBindingList<EventExpenseVO>.EntityChangedEventArgs e)
        {
            if (e.Entity == null) return;
            bool delete = e.Action == EnhancedBindingList<EventExpenseVO>.EntityActions.EntityDeleted;
            e.Entity.Event ??= EventValueObject;
            // The data owner is set only when the row has no owner yet.
            e.Entity.Owner ??= AppSession.Instance.DataOwnerUser.Values;
            var bo = new EventExpenseBO(e.Entity);
            ApplyEntityChange(delete ? bo.Delete : bo.Save);
        }

        /// <summary>Writes a user group assignment the grid added, changed or deleted.</summary>
        private void UserGroups_OnEntityChangedMessageHandler(object sender, EnhancedBindingList<EventUserGroupAssignmentVO>.EntityChangedEventArgs e)
        {
            if (e.Entity == null) return;
            bool delete = e.Action == EnhancedBindingList<EventUserGroupAssignmentVO>.EntityActions.EntityDeleted;
            e.Entity.Event ??= EventValueObject;
            var bo = new EventUserGroupAssignmentBO(e.Entity);
            ApplyEntityChange(delete ? bo.Delete : bo.Save);
        }

        /// <summary>
        /// Writes an expense of the selected attendee; new ones are tied to this event, the attendee
        /// and the data owner.
        /// </summary>
        private void AttendeeExpenses_OnEntityChangedMessageHandler(object sender, EnhancedBindingList<AttendeeExpenseDTO>.EntityChangedEventArgs e)
        {
            if (e.Entity == null) return;
            bool delete = e.Action == EnhancedBindingList<AttendeeExpenseDTO>.EntityActions.EntityDeleted;
            // An empty Guid marks an unset link: a new row gets the current event's id.
            if (e.Entity.EventId == Guid.Empty) e.Entity.EventId = Event.Id;
            // The target is filled only if an attendee is selected; otherwise it stays empty.
            if (e.Entity.TargetId == Guid.Empty && SelectedAttendee != null) e.Entity.TargetId = SelectedAttendee.Id;
            // Owner defaults to the data owner, as for event expenses.
            if (e.Entity.OwnerId == Guid.Empty) e.Entity.OwnerId = AppSession.Instance.DataOwnerUser.Values.Id;
            var bo = new EventExpenseBO(e.Entity);
            // Attendee expenses are written through the same business object type as event
            // expenses.
            ApplyEntityChange(delete ? bo.Delete : bo.Save);
        }

        /// <summary>Runs the save or delete of a business object; a failure is shown, not thrown.</summary>
        private static void ApplyEntityChange(Func<UserVO, bool> write)
        {
            try
            {
                // The bool result of Save or Delete is not checked here; only an exception reaches
                // the user, through the shared error dialog.
                write(AppSession.Instance.CurrentUser.Values);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion Entity changes

        #region Helper functions
        private void ReloadEventDetail()
        {
            // Next states and rights are refreshed before the lists, and they follow the event the
            // setter has just stored.
            LoadEventNextStates();

            ReloadRights();

            // Each list is replaced rather than refilled, and each setter raises a change
            // notification so bound grids switch to the new instance.
            Expenses = new EnhancedBindingList<EventExpenseVO>(EventExpenseBO.ListForEvent(Event));
            Attendees = new EnhancedBindingList<AttendeeWithRightsDTO>(AttendeeBO.ListForEvent(Event, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine));
            Budgets = new EnhancedBindingList<EventBudgetVO>(EventBudgetBO.ListForEvent(Event));
            UserGroups = new EnhancedBindingList<EventUserGroupAssignmentVO>(EventUserGroupAssignmentBO.ListForEvent(Event));

            // Handlers are attached to the new lists only after they are built and assigned.
            // Attendees get no handler; attendee changes are saved through SaveAttendee or the
            // person lookup.
            Budgets.OnEntityChangedMessageHandler += Budgets_OnEntityChangedMessageHandler;
            Expenses.OnEntityChangedMessageHandler += Expenses_OnEntityChangedMessageHandler;
            UserGroups.OnEntityChangedMessageHandler += UserGroups_OnEntityChangedMessageHandler;
        }

        private void LoadEventNextStates()
        {
            // Shifts allowed from the event's current state, given the event owner and the data
            // owner; EventNextStates feeds the event toolbar.
            EventNextStates = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Events,
                new TypeVO(Event.StateId), new UserVO(Event.OwnerId),
                AppSession.Instance.DataOwnerUser.Values);
        }

        private void LoadAttendeesInitialStates()
        {
            // Asks for attendee shifts with no current state; this list is loaded once, from the
            // constructor.
            AttendeeInitialStates = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.EventAttendee, null);
        }

        private void LoadAttendeeNextStates()
        {
            // With no selection the previous list is kept.
            if (SelectedAttendee == null) return;

            // Uses the attendee's own state, but the owner passed in is the event's owner, not the
            // attendee's.
            AttendeeNextStates = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.EventAttendee,
                new TypeVO(SelectedAttendee.StateId), new UserVO(Event.OwnerId),
                AppSession.Instance.DataOwnerUser.Values);
        }
        #endregion Helper functions

        public void SaveAttendee()
        {
            // Reached through SaveAttendeeCmd, which is enabled only when an attendee is selected
            // and editable.
            AttendeeBO.Save(SelectedAttendee, AppSession.Instance.CurrentUser,AppSession.Instance.StateMachine);
        }
    }
}
