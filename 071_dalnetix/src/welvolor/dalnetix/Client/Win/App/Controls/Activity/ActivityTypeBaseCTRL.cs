/*
 * Base editor for activity types: it lays out timing, a personal planned note and a public note,
 * and moves their values to and from an ActivityBO. The base Activity property returns null and
 * ignores sets, so subclasses override it to expose _activity. Both update methods read that field
 * and need it set first. updateToActivity checks the timing before writing anything, so a false
 * result leaves the activity unchanged. Subclasses call the base versions first and stop when they
 * return false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Controls;
using welvolor.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Controls;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityTypeBaseCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        private string _libraryName;
        private Type _type;

        protected ActivityBO _activity;

        [Browsable(false)]    // Set via ScheduleSplittedViewActivityInfoCTRL to avoid multiple rendering of this control when binding calendar
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual ActivityBO Activity {
            // Returns null and ignores assignment; derived controls override it to reach
            // _activity.
            get { return null; }
            set { }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Infragistics.Win.UltraWinSchedule.UltraCalendarInfo CalendarInfo {
            // Delegates straight to the timing control; nothing is stored here.
            get { return ActivityTiming.CalendarInfo; }
            set { ActivityTiming.CalendarInfo = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScheduleGUIO ScheduleGUIO { get; set; }        // Provider for data (obligatory for activityBO with AllowMultiday == true)

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsDateControlEnabled {
            // Enables or disables the whole timing group, not only the date field.
            get { return grpPlan.Enabled; }
            set { grpPlan.Enabled = value; }
        }
        /// <summary>
        /// These two flags take effect only when updateFromActivity runs, so changing them later
        /// does nothing until the next call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AreNotesVisible { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool AreNotesEditable { get; set; }

        public ActivityTypeBaseCTRL()
        {
            InitializeComponent();
            InitializeComponents();

        }

        private void InitializeComponents()
        {
            // Design mode keeps the designer texts and skips resource loading.
            if (IsDesignMode)
                return;

            _type = typeof(ActivityTypeBaseCTRL);
            // _type is always this base type, so subclasses get the same name: the namespace plus
            // ".Resources.Controls.ActivityTypeBaseCTRL", shortened to "...ActivityTypeBase" when
            // the trailing "CTRL" is stripped.
            _libraryName = _type.Namespace + ".Resources.Controls." + _type.Name;
            if (_libraryName.EndsWith("CTRL"))
                _libraryName = _libraryName.Substring(0, _libraryName.Length - 4);

            // Each call passes the designer text as its fallback. Any exception is swallowed, so
            // group texts not yet replaced keep their designer values.
            try {
                grpNote.Text = SharedStringsHelper.Text("grpNote", grpNote.Text);
                grpPlan.Text = SharedStringsHelper.Text("grpPlan", grpPlan.Text);
                grpPlannedNote.Text = SharedStringsHelper.Text("grpPlannedNote", grpPlannedNote.Text);
            }
            catch (Exception) { }

            WinFormStyleHelper.Instance.LoadResources(this);
        }


        /// <summary>
        /// Update GUI controls with relevant information from active instance of 'Activity'.
        /// </summary>
        public virtual void updateFromActivity()
        {
            // Reads _activity.Values directly, so Activity must be assigned before this runs.
            ActivityTiming.setValues(_activity);

            txtPlannedNote.Text = _activity.Values.PlanNote;
            rtfNote.PlainText = _activity.Values.Notes;

            // Visibility and editability are reapplied on every load from the two flags.
            this.grpPlannedNote.Visible = AreNotesVisible;
            this.grpNote.Visible = AreNotesVisible;
            this.grpPlannedNote.Enabled = AreNotesEditable;
            this.grpNote.Enabled = AreNotesEditable;
        }

        /// <summary>
        /// Update GUI controls information into active instance in 'Activity'.
        /// </summary>
        /// <returns>
        /// false IF the entered values are invalid
        /// </returns>
        public virtual bool updateToActivity()
        {

            // The day checks run only with a schedule provider and for types outside the state
            // machine. Because of the else-if, date order is checked only for an open day.
            // Example: a multiday type from the 10th to the 9th is rejected, while the 10th to the
            // 10th passes.
            if (ScheduleGUIO != null && !_activity.Values.Type.IsUsedInStateMachine) {
                if (ScheduleGUIO.GetScheduleDay((DateTime)ActivityTiming.Date).IsReadOnly) {
                    AppMessageBox.Show(this.LocalizeKey("msgDayClosed", "Can't plan activity for the target date, it's already closed!"), this.LocalizeKey("Problem_lblCaption", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else if (_activity.Values.Type.ActivityDetail != null && _activity.Values.Type.ActivityDetail.AllowMultiday && (DateTime)ActivityTiming.DateTo < (DateTime)ActivityTiming.Date) {
                    AppMessageBox.Show(this.LocalizeKey("msgToSmallerThanFrom", "Date To has to be bigger than or equal to Date From."), this.LocalizeKey("Problem_lblCaption", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // The percentage is required only when the type's detail asks for it; a null detail
            // skips the check.
            if (_activity.Values.Type.ActivityDetail != null && _activity.Values.Type.ActivityDetail.ShowPercentageDuration) {
                if (!this.ActivityTiming.PercentageDuration.HasValue) {
                    AppMessageBox.Show(this.LocalizeKey("msgPercentageDurationIsMandatory", "Please fill out the percentage duration."), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            // Writes happen only after every check above has passed.
            _activity.Values.PlanNote = txtPlannedNote.Text;
            _activity.Values.Notes = rtfNote.PlainText;
            _activity.Values.DateFrom = (DateTime)ActivityTiming.Date;
            // Single-day types ignore the control's DateTo and store DateFrom twice.
            _activity.Values.DateTo = _activity.Values.Type.ActivityDetail != null && _activity.Values.Type.ActivityDetail.AllowMultiday ? (DateTime)ActivityTiming.DateTo : (DateTime)ActivityTiming.Date;
            _activity.Values.PercentageDuration = ActivityTiming.PercentageDuration;

            // The time range and start/end times go through the business object rather than being
            // set on Values directly.
            _activity.updateActivityValues(ActivityTiming.ActivityTimeRange, (DateTime)ActivityTiming.TimeStart, (DateTime)ActivityTiming.TimeEnd);

            return true;
        }
    }
}
