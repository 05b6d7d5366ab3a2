/*
 * A dialog for viewing and editing one planned activity. refreshData picks a detail control that
 * matches the activity type's ActivityDetailControl and hosts it. For types used in the state
 * machine it also shows a state toolbar and role-based rights, then enables the controls through
 * IsEditable. Ok runs saveAndClose: the detail control writes back through updateData, then the
 * code checks the referenced object, the time range and whether the schedule days can be edited.
 * Any failed check sets DialogResult to Abort, which FormClosing uses to keep the dialog open. A
 * state shift saves without closing, runs the shift and then refreshes.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Activity;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Objects;
using System;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.Common.Utils;
using Infragistics.Win.UltraWinSchedule;
using welvolor.dalnetix.Client.Win.Base.Forms;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public partial class PlanGeneralEventFRM : AppBaseForm
    {
        #region Variable Declarations

        /// <summary>
        /// Detail control currently hosted in panBody; loadControl replaces it each time
        /// refreshData runs.
        /// </summary>
        private ActivityTypeBaseCTRL _actControl = null;
        /// <summary>
        /// Holds the edited values; the Activity property reads and writes its Values, so the
        /// detail control and this form share one object.
        /// </summary>
        private ActivityBO _activity = new ActivityBO();
        /// <summary>
        /// Type captured when a non-null Activity is assigned. saveAndClose reads its Id, so
        /// Activity must be set before saving.
        /// </summary>
        private ActivityTypeVO _originalType = null;
        /// <summary>
        /// Created lazily the first time refreshData meets a state-machine type, then reused and
        /// only hidden for other types.
        /// </summary>
        private StateMachineToolbar _activityStateToolbar = null;
        /// <summary>
        /// Cached by refreshData from getReportStatus before IsEditable is evaluated.
        /// </summary>
        private ActivityVO.ActivityReportStatus _reportStatus;
        /// <summary>
        /// Both flags start true and are changed only by LoadRights, which runs only for
        /// state-machine types. Other types therefore keep whatever LoadRights last set.
        /// </summary>
        private bool _canEditByRole = true;
        private bool _canChangeDateByRole = true;

        #endregion

        #region Properties
        /// <summary>
        /// Hidden from designer serialization because the value exists only at run time.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ActivityVO Activity
        {
            get { return _activity.Values; }
            set
            {
                _activity.Values = value;
                if (_activity.Values != null)
                {
                    _originalType = _activity.Values.Type;
                }
            }
        }

        /// <summary>
        /// Passed to the detail control only when non-null, in loadControl.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public UltraCalendarInfo CalendarInfo { get; set; }

        /// <summary>
        /// Also used by saveAndClose, which reads SelectedScheduleDay as the last fallback and sets
        /// CreateActivityUpdateRequestOnce when an owner is picked. Those paths need it set.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO ScheduleGUIO { get; set; }

        /// <summary>
        /// When null, the detail control keeps its own note visibility and editability.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
           System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public ActivityDisplayOptions ActivityDisplayOptions { get; set; }

        /// <summary>Context the dialog was opened in; handed on to the schedule days it reads.</summary>
        [System.ComponentModel.DesignerSerializationVisibility(
           System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public object ContextData { get; set; }

        /// <summary>
        /// True only if the activity is not closed, its report status is neither Completed nor
        /// Summary, and the role allows editing. For example, a closed activity is read-only
        /// whatever the role flags say.
        /// </summary>
        private bool IsEditable => !_activity.IsClosed && _reportStatus != ActivityVO.ActivityReportStatus.Completed
            && _reportStatus != ActivityVO.ActivityReportStatus.Summary && _canEditByRole;

        #endregion

        #region Constructor

        /// <summary>
        /// Designer setup must run first so the controls exist before initializeComponents wires
        /// events and applies localization.
        /// </summary>
        public PlanGeneralEventFRM()
        {
            InitializeComponent();
            initializeComponents();
        }

        #endregion

        #region Initialization

        void initializeComponents()
        {
            // Changing the type in the selector writes it into the activity and reruns
            // refreshData.
            actTypeSelect.ActivityTypeChange +=
                new ActivityTypeSelectorCTRL.ActivityTypeChangeEventHandler(ActivityTypeSelector_ActivityTypeChange);

            // The current Text is passed as the fallback when no localized caption is found.
            this.Text = LocalizationHelper.Instance.getResString(this, "PlanEvent_frmCaption", this.Text);

            localizeFormControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.GetIcon(
                ImageListFRM.Icons.Planner);

            // A system setting can hide the type picker; the selector then shrinks to 60 pixels
            // high.
            if (!AppSession.Instance.SystemInfo.Values.Planner_ShowActTypeSelectorInGeneralEvent)
            {
                actTypeSelect.HideActivitySelector(true);
                actTypeSelect.Height = 60;
            }

            // Only users holding ActionAssignOtherGP for planner events get the owner list. For
            // everyone else the combo is hidden and disabled, and refreshData checks Enabled
            // before it preselects an owner.
            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.DMS, SectionType.PlannerEvents,
                ActionType.ActionAssignOtherGP))
                ReloadOwners();
            else
            {
                lblAssing.Visible = false;
                cmbActivityOwner.Visible = false;
                cmbActivityOwner.Enabled = false;
            }

            // Restores the toolbar layout that tbmMain_ToolbarModified saves.
            loadToolbarPositions(tbmMain);
        }

        /// <summary>
        /// Fills the owner combo with users reachable through the current user's ViewOthersGP roles
        /// for planner events. A user is kept only if ValidFrom is strictly before today and
        /// ValidTo is MaxValue or after today, so a user whose ValidFrom equals today is excluded.
        /// Items are sorted by last name, display the user's DisplayName and carry the UserVO as
        /// DataValue.
        /// </summary>
        void ReloadOwners()
        {
            cmbActivityOwner.Items.Clear();
            cmbActivityOwner.Items.AddRange(DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.Roles.Where(p =>
                p.Definition.ApplicationType == ApplicationType.DMS &&
                p.Definition.SectionType == SectionType.PlannerEvents &&
                p.Definition.ActionType == ActionType.ViewOthersGP).ToList(), AppSession.Instance.DataOwnerUser.Values).Where(usr =>
                    usr.ValidFrom < DateTime.Today &&
                    (usr.ValidTo == DateTime.MaxValue || usr.ValidTo > DateTime.Today))
                .Select(usr => new {usr, item = new Infragistics.Win.ValueListItem(usr, usr.DisplayName)})
                .OrderBy(a => a.usr.Person.LastName)
                .Select(a => a.item).ToArray());
        }

        /// <summary>
        /// Rebuilds the detail control for the current type, so _activity.Values.Type must not be
        /// null here.
        /// </summary>
        void loadControl()
        {
            // The previous control is released before a new one is created.
            if (_actControl != null)
            {
                Controls.Remove(_actControl);
                _actControl.Dispose();
            }

            // Any detail-control type not listed here falls back to ActivityOtherCTRL.
            switch (_activity.Values.Type.ActivityDetailControl)
            {
                case ActivityTypeVO.ActivityDetailControlType.PersonVisit:
                    _actControl = new ActivityVisitPersonCTRL();
                    break;
                case ActivityTypeVO.ActivityDetailControlType.InstitutionVisit:
                    _actControl = new ActivityVisitInstitutionCTRL();
                    break;
                case ActivityTypeVO.ActivityDetailControlType.DoubleVisitSummary:
                    _actControl = new ActivityDoubleVisitSummaryCTRL();
                    break;
                case ActivityTypeVO.ActivityDetailControlType.DoubleVisitWithAssessment:
                    _actControl = new ActivityDoubleVisitAssesmentCTRL();
                    break;
                case ActivityTypeVO.ActivityDetailControlType.MultiTarget:
                    _actControl = new ActivityMultiTargetCTRL();
                    break;
                case ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget:
                    _actControl = new ActivityDoubleVisitNoTargetCTRL();
                    break;
                default:
                    _actControl = new ActivityOtherCTRL();
                    break;
            }

            // These settings are assigned before updateFromActivity so they are in place when the
            // control fills itself from the activity.
            _actControl.IGStyleSetName = IGStyleSetName;
            _actControl.Activity = _activity;
            if (CalendarInfo != null)
            {
                _actControl.CalendarInfo = CalendarInfo;
            }

            if (ScheduleGUIO != null)
            {
                _actControl.ScheduleGUIO = ScheduleGUIO;
            }

            if (ActivityDisplayOptions != null)
            {
                _actControl.AreNotesVisible = ActivityDisplayOptions.AreNotesVisible;
                _actControl.AreNotesEditable = ActivityDisplayOptions.AreNotesEditable;
            }

            _actControl.updateFromActivity();

            // Docked to fill panBody and brought to the front over any other children.
            panBody.Controls.Add(_actControl);
            _actControl.Dock = DockStyle.Fill;
            _actControl.Location = new System.Drawing.Point(0, 0);
            _actControl.Name = "actDetail";
            _actControl.BringToFront();
            _actControl.ResumeLayout(true);
            ResumeLayout(true);
        }

        #endregion

        /// <summary>
        /// Resynchronizes the whole dialog with _activity. It is also called from the type-change
        /// handler and after a successful state shift.
        /// </summary>
        public void refreshData()
        {
            if (_activity == null)
            {
                return;
            }

            // Read first because IsEditable, evaluated at the end, depends on it.
            _reportStatus = _activity.getReportStatus();

            // For a saved activity whose type differs from the selector's, the user must confirm.
            // On OK, PercentageDuration is cleared and the dialog is rebuilt. Otherwise the
            // activity takes the selector's type, the selector refreshes, and the method returns
            // before the detail control is rebuilt.
            if (actTypeSelect.SelectedActivityType != null && actTypeSelect.SelectedActivityType != _activity.Values.Type && !_activity.IsNew)
            {
                if (AppMessageBox.Show(LocalizeKey("msgChangeActivityType", "Do you really want to change Activity type?"),
                    "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) != DialogResult.OK)
                {
                    _activity.Values.Type = actTypeSelect.SelectedActivityType;
                    actTypeSelect.refreshData();
                    return;
                }
                _activity.Values.PercentageDuration = null;
            }

            // Keeps the selector in step, then rebuilds and focuses the detail control.
            actTypeSelect.SelectedActivityType = _activity.Values.Type;
            loadControl();
            ActiveControl = _actControl;

            // Preselects the owner from a pending update request, but only when the request's
            // related object is a UserVO whose Id matches an item in the combo.
            if (cmbActivityOwner.Enabled && Activity.UpdateRequest != null && ((ActivityUpdateRequestBO)Activity.UpdateRequest).Values.ReferencedRelatedObject1 is UserVO actOwner
                && cmbActivityOwner.Items.Cast<Infragistics.Win.ValueListItem>().Any(p => ((UserVO)p.DataValue).Id.Equals(actOwner.Id)))
            {
                cmbActivityOwner.SelectedItem = cmbActivityOwner.Items.Cast<Infragistics.Win.ValueListItem>()
                    .FirstOrDefault(p => ((UserVO)p.DataValue).Id.Equals(actOwner.Id));
            }

            #region Activity Status

            // Only types used in the state machine get a state, the toolbar, the state label and
            // role-based rights.
            if (Activity?.Type != null && Activity.Type.IsUsedInStateMachine)
            {
                // A missing state is fetched once and stored on the activity.
                if (Activity.State == null)
                {
                    Activity.State = ActivityStateBO.GetStateForActivity(Activity);
                }
                if (this._activityStateToolbar == null)
                {
                    // The handler is attached only when the toolbar is created, so repeated
                    // refreshes do not subscribe twice.
                    this._activityStateToolbar = new StateMachineToolbar(SectionType.PlannerEvents,
                        this.tbmMain);
                    this._activityStateToolbar.StateShiftRequested += _activityStateToolbar_StateShiftRequested;
                }
                this._activityStateToolbar.Visible = true;

                // The toolbar is refreshed with the current state, the owner and the second
                // related user, which it presumably uses to decide which shifts to offer.
                this._activityStateToolbar.RefreshAsync(Activity.State?.State,
                    Activity.Owner as UserVO, Activity.ReferencedRelatedObject2 as UserVO);

                if (this.Activity.State != null)
                {
                    this.lblStateValue.Text =
                        LocalizeKey("lblStateValue", "Current state:") + " " + this.Activity.State.State.DisplayName;
                }

                this.lblStateValue.Visible = true;

                // Runs before the enablement below so the role flags are current.
                LoadRights();
            }
            else
            {
                if (_activityStateToolbar != null)
                {
                    _activityStateToolbar.Visible = false;
                }
                this.lblStateValue.Visible = false;
            }

            #endregion

            // State-machine types always lock the type selector; other types follow IsEditable.
            if (Activity?.Type != null && Activity.Type.IsUsedInStateMachine)
            {
                actTypeSelect.Enabled = false;
            }
            else
            {
                actTypeSelect.Enabled = IsEditable;
            }

            cmdOk.Enabled = IsEditable;
            _actControl.Enabled = IsEditable;
            // Date editing needs both general editability and the ChangeDate right.
            _actControl.IsDateControlEnabled = IsEditable && _canChangeDateByRole;
        }
        /// <summary>
        /// Sets the role flags from the rights the state machine grants for this section, state,
        /// owner, current user and second related user. With no View, Update or ChangeDate right,
        /// it shows a denial, sets DialogResult to Abort and clears both flags. Update allows
        /// editing, and dates only together with ChangeDate. For example, rights of View plus
        /// ChangeDate give neither editing nor date changes.
        /// </summary>
        private void LoadRights()
        {
            if (this.Activity.State == null)
            {
                return;
            }
            
            var resRoles = AppSession.Instance.StateMachine.GetRightsForSectionAndState(SectionType.PlannerEvents,
                this.Activity.State.State, (UserVO)this.Activity.Owner,
                AppSession.Instance.DataOwnerUser.Values, this.Activity.ReferencedRelatedObject2 as UserVO);

            if (resRoles == null || resRoles.Count == 0 || !resRoles.Any(p =>
                    p.Definition.ActionType == ActionType.View || p.Definition.ActionType == ActionType.Update ||
                    p.Definition.ActionType == ActionType.ChangeDate))
            {
                StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"),
                    LocalizeKey("MSG_NoRights", "You don't have enough rights for viewing this Activity."), 
                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                DialogResult = DialogResult.Abort;
                _canEditByRole = false;
                _canChangeDateByRole = false;
            }
            else
            {
                if (resRoles.Any(p =>
                    p.Definition.ActionType == ActionType.Update))
                {
                    _canEditByRole = true;
                    _canChangeDateByRole = false;
                    if (resRoles.Any(p =>
                        p.Definition.ActionType == ActionType.ChangeDate))
                    {
                        _canChangeDateByRole = true;
                    }
                }
                else
                {
                    _canEditByRole = false;
                    _canChangeDateByRole = false;
                }
            }
        }

        /// <summary>
        /// Saves without closing first and stops if validation fails. It then runs the shift on a
        /// new ActivityBO built from the current values. On OK the dialog refreshes; otherwise it
        /// shows the result object's text, or an empty message when there is no result.
        /// </summary>
        private void _activityStateToolbar_StateShiftRequested(object sender,
            StateShiftRequestedEventArgs e)
        {
            if (this.saveAndClose(false) == false)
            {
                return;
            }

            var res = AppSession.Instance.StateMachine.ExecuteStateShift(new ActivityBO(this.Activity),
                e.Shift);

            if (res != null && res.State == Welvolor.StateMachine.ResultState.OK)
            {
                this.refreshData();
            }
            else
            {
                StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"),
                    res != null ? res.ResultObject.ToString() : "", 
                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
            }
        }

        #region Form Operation Events & Methods

        /// <summary>
        /// updateData runs first so every check sees the detail control's latest input. Each failed
        /// check shows a message, sets DialogResult to Abort and returns false. The
        /// non-short-circuit | evaluates every operand but gives the same result as ||.
        /// </summary>
        bool saveAndClose(bool pCloseForm)
        {
            if (updateData() == false) { return false; }

            if (_activity.Values.Type.IsPersonVisit | _activity.Values.Type.IsPersonVisitAdvertising |
                _activity.Values.Type.IsPersonVisitOther | _activity.Values.Type.IsServiceVisitPerson |
                _activity.Values.Type.ActivityDetailControl ==
                ActivityTypeVO.ActivityDetailControlType.PersonVisit)
            {
                if (!_activity.HasReferencedObject)
                {
                    AppMessageBox.Show(LocalizeKey("msgSelPers", "Select person please."), "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.Abort;
                    return false;
                }
            }
            if (_activity.Values.Type.IsInstitutionVisit | _activity.Values.Type.IsServiceVisitInstitution
                | _activity.Values.Type.ActivityDetailControl ==
                ActivityTypeVO.ActivityDetailControlType.InstitutionVisit)
            {
                if (!_activity.HasReferencedObject)
                {
                    AppMessageBox.Show(LocalizeKey("msgSelInst", "Select institution please."), "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.Abort;
                    return false;
                }
            }
            if (_activity.Values.Type.IsDoubleVisitWithAssessment
                | _activity.Values.Type.ActivityDetailControl ==
                ActivityTypeVO.ActivityDetailControlType.DoubleVisitWithAssessment)
            {
                if (!_activity.HasReferencedObject)
                {
                    AppMessageBox.Show(LocalizeKey("msgSelPersAndRep", "Select person and representative please."),
                        Strings.titError,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.Abort;
                    return false;
                }
            }
            if (_activity.Values.Type.IsDoubleVisitSummary
                || _activity.Values.Type.ActivityDetailControl ==
                ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
            {
                if (!_activity.HasReferencedObject)
                {
                    AppMessageBox.Show(LocalizeKey("msgSelRep", "Select representative please."), Strings.titError,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    DialogResult = DialogResult.Abort;
                    return false;
                }
            }

            // Rejects an activity whose start time is after its end time.
            if (_activity.Values.TimeStart > _activity.Values.TimeEnd)
            {
                AppMessageBox.Show(Strings.msgInvalidActivityTimeRange, Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Abort;
                return false;
            }

            // Decides whether the target schedule day or days can still be edited.
            bool allDaysEditable = false;
            ScheduleDayBO schDay = null;

            // For a span of one day or more, for example DateFrom Monday to DateTo Wednesday (Days
            // = 2), every day found for the owner must be open. All returns true when no days are
            // found.
            if ((_activity.Values.DateTo - _activity.Values.DateFrom).Days > 0)
            {
                allDaysEditable = ScheduleDayBO.findForOwnerAndPeriod(_activity.Values.Owner,
                    _activity.Values.DateFrom, _activity.Values.DateTo).All(x => !x.Closed);
            }
            else if (cmbActivityOwner.SelectedItem != null)
            {
                // A reassigned owner means the day is looked up for that user on the activity's
                // date.
                schDay = new ScheduleDayBO(_activity.Values.ScheduleDay.Date,
                    cmbActivityOwner.SelectedItem.DataValue as UserVO) {ContextData = ContextData};
                schDay.findForOwnerAndDate();
            }
            else if (_activity.Values.Owner.Id != AppSession.Instance.DataOwnerUser.Values.Id)
            {
                // With a foreign owner and no date set, the day is looked up from the ScheduleDay
                // itself; otherwise by owner and date.
                if (_activity.Values.ScheduleDay.Date == default)
                {
                    schDay = new ScheduleDayBO(_activity.Values.ScheduleDay) {ContextData = ContextData};
                    schDay.find();
                }
                else
                {
                    schDay = new ScheduleDayBO(_activity.Values.ScheduleDay.Date, _activity.Values.Owner as UserVO) 
                        { ContextData = ContextData };
                    schDay.findForOwnerAndDate();
                }
            }
            else
            {
                // The current user's own single-day activity uses the day selected in the schedule
                // view.
                schDay = ScheduleGUIO.SelectedScheduleDay;
            }

            // Any single day found decides alone. If schDay stays null on a single-day path,
            // allDaysEditable stays false.
            if (schDay != null)
            {
                allDaysEditable = !schDay.IsReadOnly;
            }

            // Only existing activities are refused on a non-editable day; new activities pass this
            // check.
            if (!allDaysEditable && !_activity.Values.IsNew)
            {
                AppMessageBox.Show(LocalizeKey("msgCantPlanAct", "You can't plan activities for selected day!"),
                     "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Abort;
                return false;
            }

            // When the type changed since Activity was assigned, a questionnaire result that is
            // already stored is deleted, using the current user and the impersonation flag.
            if (_originalType.Id != _activity.Values.Type.Id)
            {
                StdQnrResultVO actQnrResult = null;
                _activity.getReportStatus(ref actQnrResult);

                if (actQnrResult != null && !actQnrResult.IsNew)
                {
                    new StdQnrResultBO(actQnrResult).delete(AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.IsImpersonating);
                }
            }

            // Reassignment sets the schedule's update-request flag before changing the activity's
            // owner.
            if (cmbActivityOwner.SelectedItem != null)
            {
                ScheduleGUIO.CreateActivityUpdateRequestOnce = true;
                this.Activity.Owner = cmbActivityOwner.SelectedItem.DataValue as UserVO;
            }

            // The state-shift path passes false so the form stays open for the shift.
            if (pCloseForm)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            return true;
        }

        /// <summary>
        /// Returns false when there is no activity, otherwise whatever the detail control reports
        /// on writing back. The control must already exist, so refreshData has to have run.
        /// </summary>
        public bool updateData()
        {
            if (_activity == null)
            {
                return false;
            }

            return _actControl.updateToActivity();
        }

        /// <summary>
        /// An existing activity is re-read with find before the Cancel result is set; a new
        /// activity is left as it is.
        /// </summary>
        void close()
        {
            if (!_activity.Values.IsNew)
            {
                _activity.find();
            }

            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Writes the chosen type into the activity before refreshData compares it with the
        /// selector.
        /// </summary>
        private void ActivityTypeSelector_ActivityTypeChange(object sender, ActivityTypeSelectorCTRL.ActivityTypeChangeEventArgs e)
        {
            _activity.Values.Type = e.SelectedActivityType;
            refreshData();
        }

        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            close();
        }

        private void cmdOk_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            saveAndClose(true);
        }

        /// <summary>
        /// Every failed validation and a rights denial set Abort, so this handler keeps the dialog
        /// open instead of closing it.
        /// </summary>
        private void PlanGeneralEventFRM_FormClosing(System.Object eventSender, System.Windows.Forms.FormClosingEventArgs eventArgs)
        {
            if (DialogResult == DialogResult.Abort)
            {
                eventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Persists the user's toolbar layout, which loadToolbarPositions restores on the next
        /// open.
        /// </summary>
        private void tbmMain_ToolbarModified(object sender, Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventArgs e)
        {
            saveToolbarPositions(tbmMain, e);
        }

        #endregion

        #region Auto Generated Code
        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private ActivityTypeSelectorCTRL actTypeSelect;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOk;
        private ImprovedPanelCTRL panCommands;
        private ImprovedPanelCTRL panBody;
        private Infragistics.Win.Misc.UltraLabel lblAssing;
        /// <summary>
        /// Its items are ValueListItems whose DataValue is a UserVO, filled by ReloadOwners.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbActivityOwner;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Top;
        private Infragistics.Win.Misc.UltraLabel lblStateValue;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmbActivityOwner = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblAssing = new Infragistics.Win.Misc.UltraLabel();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblStateValue = new Infragistics.Win.Misc.UltraLabel();
            this.actTypeSelect = new welvolor.dalnetix.Client.Win.App.Controls.Activity.ActivityTypeSelectorCTRL();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.panCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbActivityOwner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(597, 3);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(125, 25);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.Location = new System.Drawing.Point(466, 3);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(125, 25);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "&Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // panCommands
            // 
            this.panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panCommands.Controls.Add(this.cmbActivityOwner);
            this.panCommands.Controls.Add(this.lblAssing);
            this.panCommands.Controls.Add(this.cmdOk);
            this.panCommands.Controls.Add(this.cmdCancel);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 532);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(734, 30);
            this.panCommands.TabIndex = 1;
            // 
            // cmbActivityOwner
            // 
            this.cmbActivityOwner.Location = new System.Drawing.Point(166, 4);
            this.cmbActivityOwner.Name = "cmbActivityOwner";
            this.cmbActivityOwner.Size = new System.Drawing.Size(293, 22);
            this.cmbActivityOwner.TabIndex = 4;
            // 
            // lblAssing
            // 
            this.lblAssing.Location = new System.Drawing.Point(12, 8);
            this.lblAssing.Name = "lblAssing";
            this.lblAssing.Size = new System.Drawing.Size(162, 19);
            this.lblAssing.TabIndex = 3;
            this.lblAssing.Text = "Assign this activity to:";
            // 
            // panBody
            // 
            this.panBody.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 142);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(734, 390);
            this.panBody.TabIndex = 2;
            // 
            // lblStateValue
            // 
            appearance1.TextHAlignAsString = "Center";
            this.lblStateValue.Appearance = appearance1;
            this.lblStateValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblStateValue.Location = new System.Drawing.Point(0, 0);
            this.lblStateValue.Name = "lblStateValue";
            this.lblStateValue.Size = new System.Drawing.Size(734, 13);
            this.lblStateValue.TabIndex = 3;
            this.lblStateValue.Text = "Activity state: [STATE]";
            // 
            // actTypeSelect
            // 
            this.actTypeSelect.ActivityType = null;
            this.actTypeSelect.ActivityTypeHeaderText = "[Activity Type]";
            this.actTypeSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.actTypeSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.actTypeSelect.IGStyleSetName = "";
            this.actTypeSelect.Location = new System.Drawing.Point(0, 13);
            this.actTypeSelect.Name = "actTypeSelect";
            this.actTypeSelect.SelectedActivityType = null;
            this.actTypeSelect.Size = new System.Drawing.Size(734, 129);
            this.actTypeSelect.TabIndex = 0;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.DockWithinContainerBaseType = typeof(TelsaVio.Client.Win.Base.Services.AppBaseForm);
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            this.tbmMain.ShowQuickCustomizeButton = false;
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.PaddingBottom = 3;
            this.tbmMain.ToolbarSettings.PaddingTop = 3;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Left
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Left.Name = "_AppBaseForm_Toolbars_Dock_Area_Left";
            this._AppBaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 562);
            this._AppBaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Right
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(734, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Right.Name = "_AppBaseForm_Toolbars_Dock_Area_Right";
            this._AppBaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 562);
            this._AppBaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Top
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Top.Name = "_AppBaseForm_Toolbars_Dock_Area_Top";
            this._AppBaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(734, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 562);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Name = "_AppBaseForm_Toolbars_Dock_Area_Bottom";
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(734, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // PlanGeneralEventFRM
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(734, 562);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panCommands);
            this.Controls.Add(this.actTypeSelect);
            this.Controls.Add(this.lblStateValue);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Top);
            this.MaximumSize = new System.Drawing.Size(750, 660);
            this.MinimumSize = new System.Drawing.Size(750, 660);
            this.Name = "PlanGeneralEventFRM";
            this.Text = "PlanGeneralEventFRM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlanGeneralEventFRM_FormClosing);
            this.panCommands.ResumeLayout(false);
            this.panCommands.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbActivityOwner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


    }
}
