/*
 * Hosts an Infragistics day view that shows the activities of a ScheduleGUIO and turns user
 * gestures on it into calls back to that schedule object. The Schedule setter hands the schedule's
 * calendar info and look to the day view, and the handlers read _schedule without checking it, so
 * a schedule is expected to be assigned before the user works with the control. Each appointment
 * carries its ActivityVO in Tag: move and resize handlers copy the new times into that activity
 * and save it through the schedule, deletions are confirmed and then forwarded, and a drop retimes
 * the dragged appointments onto the slot under the cursor before the schedule handles it. A
 * read-only selected day cancels changes, and the context menu's enabled states and labels are
 * recomputed each time it opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Infragistics.Win.UltraWinSchedule;

using dalnetix.Client.Win.Base.Services;

using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Config;
using TelsaVio.Client.Win.Base.Services;

using TelsaVio.Client.Win.App.Objects;
using Day = Infragistics.Win.UltraWinSchedule.Day;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
	/// <summary>
	/// Summary description for ScheduleDayViewCTRL.
	/// </summary>
	public class ScheduleDayViewCTRL : AppBaseUserControl
	{

        /// <summary>
        /// Logger scoped to this control; here it only records failures while building the New
        /// submenu.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ScheduleDayViewCTRL>();

        /// <summary>
        /// Hidden from designer serialization so the form designer never writes a schedule
        /// assignment into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule
        {
            get { return _schedule; }
            set {
                // A null assignment is ignored, so the previous schedule and its calendar stay in
                // place.
                if (value == null) {
                    return;
                }

                _schedule = value;
                
                // Goes through the private CalendarInfo wrapper, so the day view and the schedule
                // share the same calendar info object and show the same appointments.
                CalendarInfo = _schedule.CalendarInfo;

                if ( _schedule!=null)
                    dvwDay.CalendarLook = _schedule.CalendarLook;

            }
        }

		#region private variables
		/// <summary>
		/// The day view itself; every appointment, mouse and drag handler below is attached to its
		/// events in InitializeComponent.
		/// </summary>
		private Infragistics.Win.UltraWinSchedule.UltraDayView dvwDay;
		private System.ComponentModel.IContainer components;
		private ContextMenuStrip ctxmnuMain;
		private ToolStripMenuItem ctxmnuMain_New;
		private ToolStripMenuItem ctxmnuMain_Edit;
		private ToolStripMenuItem ctxmnuMain_Delete;
        private ToolStripMenuItem ctxmnuMain_Refresh;
		private ToolStripMenuItem menuItem4;
        private ScheduleGUIO _schedule;
        private ToolStripMenuItem ctxmnuMain_ContactReport;
        private ToolStripMenuItem menuItem1;
		#endregion
        
       #region propterties
        /// <summary>
        /// Thin pass-through to the day view's calendar info, written only by the Schedule setter.
        /// </summary>
        private UltraCalendarInfo CalendarInfo
        {
            get { return dvwDay.CalendarInfo; }
            set { dvwDay.CalendarInfo = value; }
        }
        /// <summary>
        /// Read through the schedule on every access, so it reflects whichever day is selected when
        /// the event fires.
        /// </summary>
        private bool IsReadOnly
        {
            get { return _schedule.SelectedScheduleDay.IsReadOnly; }
        }
        #endregion      
       #region public methods
        public ScheduleDayViewCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must run after InitializeComponent, because it adds items to ctxmnuMain_New, which
			// the designer code creates.
			InitializeComponents();  

		}
		
	    
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is released here; the base class disposes child
			// controls such as the day view.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		
		/// <summary>
		/// Does nothing until a schedule is assigned; otherwise the schedule restyles its
		/// appointments and the day view is laid out again to show the change.
		/// </summary>
		public void refreshData()
		{
            if (_schedule == null)
            {
                return;
            }
           
            _schedule.UpdateAppointmentsAppearance();

		    dvwDay.PerformLayout();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.dvwDay = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.ctxmnuMain = new System.Windows.Forms.ContextMenuStrip();
            this.ctxmnuMain_New = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuMain_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuMain_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuMain_ContactReport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxmnuMain_Refresh = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dvwDay)).BeginInit();
            this.SuspendLayout();
            // 
            // dvwDay
            // 
            this.dvwDay.AllowDrop = true;
            this.dvwDay.ContextMenuStrip = this.ctxmnuMain;
            this.dvwDay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvwDay.Location = new System.Drawing.Point(0, 0);
            this.dvwDay.Name = "dvwDay";
            this.dvwDay.Size = new System.Drawing.Size(423, 355);
            this.dvwDay.TabIndex = 26;
            this.dvwDay.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.ThirtyMinutes;
            this.dvwDay.DragDrop += new System.Windows.Forms.DragEventHandler(this.dvwDay_DragDrop);
            this.dvwDay.BeforeAppointmentResized += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentResizedEventHandler(this.dvwDay_BeforeAppointmentResized);
            this.dvwDay.BeforeAppointmentsDeleted += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsDeletedEventHandler(this.dvwDay_BeforeAppointmentsDeleted);
            this.dvwDay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dvwDay_MouseMove);
            this.dvwDay.BeforeAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsMovedEventHandler(this.dvwDay_BeforeAppointmentsMoved);
            this.dvwDay.BeforeAppointmentEdited += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditedEventHandler(this.dvwDay_BeforeAppointmentEdited);
            this.dvwDay.AfterAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.AfterAppointmentsMovedEventHandler(this.dvwDay_AfterAppointmentsMoved);
            this.dvwDay.DragOver += new System.Windows.Forms.DragEventHandler(this.dvwDay_DragOver);
            this.dvwDay.AfterAppointmentResized += new Infragistics.Win.UltraWinSchedule.AfterAppointmentResizedEventHandler(this.dvwDay_AfterAppointmentResized);
            // 
            // ctxmnuMain
            // 
            this.ctxmnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxmnuMain_New,
            this.ctxmnuMain_Edit,
            this.ctxmnuMain_Delete,
            this.menuItem4,
            this.ctxmnuMain_ContactReport,
            this.menuItem1,
            this.ctxmnuMain_Refresh});
            this.ctxmnuMain.Opening += new System.ComponentModel.CancelEventHandler(this.ctxmnuMain_Popup);
            // 
            // ctxmnuMain_New
            // 
            this.ctxmnuMain_New.Text = "New";
            // 
            // ctxmnuMain_Edit
            // 
            this.ctxmnuMain_Edit.Text = "Edit";
            this.ctxmnuMain_Edit.Click += new System.EventHandler(this.ctxmnuMain_Edit_Click);
            // 
            // ctxmnuMain_Delete
            // 
            this.ctxmnuMain_Delete.Text = "Delete";
            this.ctxmnuMain_Delete.Click += new System.EventHandler(this.ctxmnuMain_Delete_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // ctxmnuMain_ContactReport
            // 
            this.ctxmnuMain_ContactReport.Text = "Contact Report";
            this.ctxmnuMain_ContactReport.Click += new System.EventHandler(this.ctxmnuMain_ContactReport_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // ctxmnuMain_Refresh
            // 
            this.ctxmnuMain_Refresh.Text = "Refresh";
            this.ctxmnuMain_Refresh.Click += new System.EventHandler(this.ctxmnuMain_Refresh_Click);
            // 
            // ScheduleDayViewCTRL
            // 
            this.Controls.Add(this.dvwDay);
            this.Name = "ScheduleDayViewCTRL";
            this.Size = new System.Drawing.Size(423, 355);
            ((System.ComponentModel.ISupportInitialize)(this.dvwDay)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region private methods


        /// <summary>
        /// Returns early in the designer so design-time rendering never queries the session or the
        /// activity-type list.
        /// </summary>
        void InitializeComponents()
        {
            if (IsDesignMode)
                return;
            // Patch: translate default appointment subject
            string translatedSubject = Seltevan.Common.Utils.SharedStringsHelper.Text("DefaultAppointmentSubject");
            // The grid's built-in default subject is replaced only when a non-empty translation is
            // found.
            if (!string.IsNullOrEmpty(translatedSubject))
                Infragistics.Win.UltraWinSchedule.Resources.Customizer.SetCustomizedString("DefaultAppointmentSubject", translatedSubject);
            // A failure while loading activity types is logged and swallowed, leaving the New
            // submenu partly or wholly empty while the control still loads.
            try
            {
                IList<ActivityTypeVO> activityTypesVos = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser);

                foreach (ActivityTypeVO typeVo in activityTypesVos)
                {
                    ToolStripMenuItem mnuNewActivity;
                    // One item per activity type visible in the planner for the session's data
                    // owner, labelled in the application culture; all items share one click
                    // handler.
                    mnuNewActivity = new ToolStripMenuItem(typeVo.DisplayName(ClientWinCFG.AppCulture),
                        null,
                        new EventHandler(this.mnuCreateActivity_Click));
                    // The type travels in Tag so mnuCreateActivity_Click knows which type was
                    // picked.
                    mnuNewActivity.Tag = typeVo;

                    ctxmnuMain_New.DropDown.Items.Add(mnuNewActivity);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to create context menu");
            }
        }
        private void schedule_ActivityChanged(object sender, ScheduleGUIO.ActivityChangedEventArgs e)
        {
            refreshData();
        }

        private void schedule_DateChanged(object sender, ScheduleGUIO.DayChangedEventArgs e)
        {
            refreshData();
        }

        /// <summary>
        /// On a read-only day the whole move is cancelled; otherwise each appointment that carries
        /// an activity has it refreshed from the appointment and saved, and untagged appointments
        /// are skipped.
        /// </summary>
        private void dvwDay_BeforeAppointmentsMoved(object sender, Infragistics.Win.UltraWinSchedule.CancelableAppointmentsEventArgs e)
        {
            if (IsReadOnly)
            {
                e.Cancel = true;
                return;
            }


            foreach (Infragistics.Win.UltraWinSchedule.Appointment appointment in e.Appointments)
            {
                if (appointment.Tag != null)
                {
                    ActivityVO activity = (ActivityVO)appointment.Tag;
                    _schedule.updateActivityFromAppointment(appointment, activity);
                    _schedule.updateActivity(activity);
                }
            }
        }

        /// <summary>
        /// In-place editing in the grid is always cancelled; edits go through the schedule's dialog
        /// from the Edit menu instead.
        /// </summary>
        private void dvwDay_BeforeAppointmentEdited(object sender, Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// No read-only check is needed here because dvwDay_BeforeAppointmentResized already
        /// cancels resizes on read-only days.
        /// </summary>
        private void dvwDay_AfterAppointmentResized(object sender, Infragistics.Win.UltraWinSchedule.AppointmentEventArgs e)
        {
            if (e.Appointment.Tag != null)
            {
                ActivityVO activity = (ActivityVO)e.Appointment.Tag;
                _schedule.updateActivityFromAppointment(e.Appointment, activity);
                _schedule.updateActivity(activity);
            }
        }

        /// <summary>
        /// Only repaints the day view; it does not call refreshData or reload anything from the
        /// schedule.
        /// </summary>
        private void ctxmnuMain_Refresh_Click(object sender, EventArgs e)
        {
            dvwDay.Refresh();
        }

       
        private void dvwDay_BeforeAppointmentsDeleted(object sender, Infragistics.Win.UltraWinSchedule.BeforeAppointmentsDeletedEventArgs e)
        {
            if (IsReadOnly)
            {
                e.Cancel = true;
                return;
            }


            // If any selected activity's type takes part in the state machine, the whole deletion
            // is cancelled without a prompt.
            foreach (Infragistics.Win.UltraWinSchedule.Appointment appointment in e.Appointments)
            {
                ActivityVO activityVO = appointment.Tag as ActivityVO;

                if (activityVO.Type.IsUsedInStateMachine)
                {
                    e.Cancel = true;
                    e.DisplayPromptMsg = false;
                    return;
                }
            }


            // Turns off the grid's own delete prompt so that the styled confirmation below is the
            // only question the user sees.
            e.DisplayPromptMsg = false;

            bool b = welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialog.ConfirmDestructive(this,
                Seltevan.Common.Utils.SharedStringsHelper.Text("capConfirmation", "Confirmation"),
                Seltevan.Common.Utils.SharedStringsHelper.Text("msgConfirmDeleteActivities", "Do you really want to delete this activity?"),
                dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdDelete);
            // On confirmation the schedule deletes the activities and the grid, not cancelled,
            // removes the appointments; on refusal the deletion is cancelled.
            if (b)
                _schedule.deleteAppointments(e.Appointments);
            else
                e.Cancel = true;

        }

        private void mnuCreateActivity_Click(object sender, EventArgs e)
        {
            ActivityTypeVO typeVo = (ActivityTypeVO)((ToolStripMenuItem)sender).Tag;

            Infragistics.Win.UltraWinSchedule.Appointment appointment;
            // The default draft is an all-day appointment on the active day; it is replaced below
            // when a time-slot range is selected.
            appointment = new Infragistics.Win.UltraWinSchedule.
                Appointment(dvwDay.CalendarInfo.ActiveDay.Date, dvwDay.CalendarInfo.ActiveDay.Date);
            // A real selection has a start later than DateTime.MinValue and a year after 1; the
            // draft then spans the selected slots, with one minute added to the range's end.
            if (dvwDay.SelectedTimeSlotRange.StartDateTime > DateTime.MinValue
                && dvwDay.SelectedTimeSlotRange.StartDateTime.Year > 1)
            {
                appointment = new Infragistics.Win.UltraWinSchedule.
                    Appointment(dvwDay.SelectedTimeSlotRange.StartDateTime, dvwDay.SelectedTimeSlotRange.EndDateTime.AddMinutes(1));
            }
            else
                appointment.AllDayEvent = true;

            // The schedule opens the activity dialog with the draft and the chosen type and
            // decides whether anything is saved.
            _schedule.displayGeneralActivityDialog(appointment, typeVo);
        }
        /// <summary>
        /// Runs on every opening, so the menu always reflects the current day and active activity
        /// rather than the state at the last opening.
        /// </summary>
        private void ctxmnuMain_Popup(object sender, EventArgs e)
        {
            ScheduleDayBO selectedScheduleDay = _schedule.SelectedScheduleDay;
            ActivityVO ActiveActivity = _schedule.ActiveActivity;

            // A read-only day disables New, Delete and Edit, and Contact Report starts disabled
            // until the report status enables it.
            ctxmnuMain_New.Enabled = !(selectedScheduleDay.IsReadOnly);
            ctxmnuMain_New.Text = LocalizeKey("ctxmnuMain_New", ctxmnuMain_New.Text);

            ctxmnuMain_Delete.Enabled = !(selectedScheduleDay.IsReadOnly);
            ctxmnuMain_Delete.Text = LocalizeKey("ctxmnuMain_Delete", ctxmnuMain_Delete.Text);

            ctxmnuMain_Edit.Enabled = !(selectedScheduleDay.IsReadOnly);
            ctxmnuMain_Edit.Text = LocalizeKey("ctxmnuMain_Edit", ctxmnuMain_Edit.Text);

            ctxmnuMain_ContactReport.Enabled = false;
            ctxmnuMain_ContactReport.Text = LocalizeKey("ctxmnuMain_ContactReport", ctxmnuMain_ContactReport.Text);

            // Without an active activity, or when it is closed, Delete and Edit stay disabled even
            // on an editable day.
            if (ActiveActivity == null || ActiveActivity.Closed)
            {
                ctxmnuMain_Delete.Enabled = false;
                ctxmnuMain_Edit.Enabled = false;
            }

            if (ActiveActivity != null)
            {
                // The report status picks the Contact Report label and whether it is enabled; with
                // no active activity it keeps its generic label and stays disabled.
                switch (ActiveActivity.ReportStatus)
                {
                    case ActivityVO.ActivityReportStatus.NotAvailable:
                        ctxmnuMain_ContactReport.Enabled = false;
                    ctxmnuMain_ContactReport.Text = LocalizeKey("ctxmnuMain_ContactReportNA", "Contact report not available");
                    break;
                    case ActivityVO.ActivityReportStatus.NotCompleted:
                        // On a read-only day a report that is not completed keeps the disabled
                        // generic entry.
                        if (selectedScheduleDay.IsReadOnly)
                            break;
                        ctxmnuMain_ContactReport.Enabled = true;
                    ctxmnuMain_ContactReport.Text = LocalizeKey("ctxmnuMain_ContactReportNew", "Enter contact report");
                    break;
                    case ActivityVO.ActivityReportStatus.Completed:
                        if (selectedScheduleDay.IsReadOnly)
                            break;
                        ctxmnuMain_ContactReport.Enabled = true;
                    ctxmnuMain_ContactReport.Text = LocalizeKey("ctxmnuMain_ContactReportEdit", "Edit contact report");
                    break;
                    // An amended report is always reachable: it reads View on a read-only day or
                    // for a closed activity, and Amend otherwise.
                    case ActivityVO.ActivityReportStatus.REPORT_AMENDED:
                        ctxmnuMain_ContactReport.Enabled = true;
                    ctxmnuMain_ContactReport.Text = (selectedScheduleDay.IsReadOnly || ActiveActivity.Closed) ?
                        LocalizeKey("ctxmnuMain_ContactReportView", "View contact report") :
                        LocalizeKey("ctxmnuMain_ContactReportAmend", "Amend contact report");
                    break;
                    default:
                        ctxmnuMain_ContactReport.Enabled = false;
                    ctxmnuMain_ContactReport.Text = LocalizeKey("ctxmnuMain_ContactReport", ctxmnuMain_ContactReport.Text);
                    break;
                }

            }


        }

        /// <summary>
        /// Read-only is checked again at click time, since the menu state was computed when it
        /// opened.
        /// </summary>
        private void ctxmnuMain_Edit_Click(object sender, EventArgs e)
        {
            if (!IsReadOnly)
            {
                _schedule.displayGeneralActivityDialog();
            }
        }

        private void ctxmnuMain_Delete_Click(object sender, EventArgs e)
        {
            if (!IsReadOnly)
            {
                // Deleting through a grid action raises BeforeAppointmentsDeleted, so the
                // state-machine check and the confirmation dialog still apply.
                dvwDay.PerformAction(UltraDayViewAction.DeleteSelectedAppointments);
            }
        }

        private void ctxmnuMain_ContactReport_Click(object sender, EventArgs e)
        {
            // Mirrors the menu rule: an amended report opens even on a read-only day.
            if (!IsReadOnly || (_schedule.ActiveActivity != null
                && _schedule.ActiveActivity.ReportStatus == ActivityVO.ActivityReportStatus.REPORT_AMENDED))
            {
                _schedule.displayContactReport();
            }
        }

        /// <summary>
        /// Opens the schedule's default dialog unless the selected day is read-only.
        /// </summary>
        private void dvwDay_DoubleClick(object sender, EventArgs e)
        {
            if (!IsReadOnly)
            {
                _schedule.displayDefaultDialog();
            }
        }

        /// <summary>
        /// Any moved activity whose time range is not yet Custom is switched to Custom and saved;
        /// activities that were already Custom are not saved a second time here.
        /// </summary>
        private void dvwDay_AfterAppointmentsMoved(object sender, Infragistics.Win.UltraWinSchedule.AfterAppointmentsMovedEventArgs e)
        {
            if (e.Appointments.Length > 0)
            {
                foreach (Appointment appointment in e.Appointments)
                { 
                ActivityVO activity = (ActivityVO)appointment.Tag;
                    if (activity.TimeRange != ActivityVO.ActivityTimeRangeType.Custom)
                    {
                        activity.TimeRange = ActivityVO.ActivityTimeRangeType.Custom;
                        appointment.Tag = activity;
                        _schedule.updateActivityFromAppointmentAndSave(appointment);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only days cancel the resize; otherwise the activity is marked Custom now so that
        /// dvwDay_AfterAppointmentResized saves it with its custom range.
        /// </summary>
        private void dvwDay_BeforeAppointmentResized(object sender, Infragistics.Win.UltraWinSchedule.BeforeAppointmentResizedEventArgs e)
        {
            if (IsReadOnly)
            {
                e.Cancel = true;
                return;
            }
            if (e.Appointment.Tag != null)
            {
                ActivityVO activity = (ActivityVO)e.Appointment.Tag;
                if (activity.TimeRange != ActivityVO.ActivityTimeRangeType.Custom)
                    activity.TimeRange = ActivityVO.ActivityTimeRangeType.Custom;
            }

        }

        /// <summary>
        /// Holding the right button over a selection starts a copy drag whose data is the
        /// SelectedAppointmentsCollection, the type that dvwDay_DragDrop looks for.
        /// </summary>
        private void dvwDay_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right
                && dvwDay.CalendarInfo.SelectedAppointments.Count > 0)
            {
                DoDragDrop(dvwDay.CalendarInfo.SelectedAppointments, DragDropEffects.Copy);
            }
        }

        private void dvwDay_DragDrop(object sender, DragEventArgs e)
        {
            Day activeDay = dvwDay.CalendarInfo.ActiveDay;
            TimeSlot timeSlot;

            // Appointments are retimed only when that collection is dropped on this day view; any
            // other drop goes straight to the schedule.
            if (sender.Equals(dvwDay) && e.Data.GetDataPresent(typeof(SelectedAppointmentsCollection)))
            {
                SelectedAppointmentsCollection dragAppointments = e.Data.GetData(typeof(SelectedAppointmentsCollection)) as SelectedAppointmentsCollection;
                // Drag coordinates are in screen space, so they are converted to client space
                // before looking up the slot under the cursor.
                timeSlot = dvwDay.GetTimeSlotFromPoint(dvwDay.PointToClient(new Point(e.X, e.Y)));
                if (timeSlot != null)
                {
                    foreach (Appointment appointment in dragAppointments)
                    {
                        TimeSpan appointmentTimeSpan;

                        // The duration is measured before the start changes, so a timed
                        // appointment keeps its length.
                        appointmentTimeSpan = (appointment.EndDateTime.Subtract(appointment.StartDateTime));

                        // The new start is the active day's date plus the slot's time of day; a
                        // drop on the 10:30 slot starts at 10:30 on the active day, whatever day
                        // the appointment came from.
                        appointment.StartDateTime = activeDay.Date.Date.Add(timeSlot.StartTime.TimeOfDay);

                        // A zero-length appointment is treated as all-day; it becomes timed and
                        // lasts one slot, so with FifteenMinutes a drop at 10:30 ends at 10:45.
                        if (appointmentTimeSpan.Ticks == 0)
                        {
                            //appointment is all day
                            appointment.AllDayEvent = false;
                            switch (dvwDay.TimeSlotInterval)
                            {
                                case TimeSlotInterval.ThirtyMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 30, 0);
                                    break;
                                case TimeSlotInterval.FifteenMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 15, 0);
                                    break;
                                case TimeSlotInterval.FiveMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 5, 0);
                                    break;
                                case TimeSlotInterval.FourMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 4, 0);
                                    break;
                                case TimeSlotInterval.OneMinute:
                                    appointmentTimeSpan = new TimeSpan(0, 1, 0);
                                    break;
                                case TimeSlotInterval.SixMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 6, 0);
                                    break;
                                case TimeSlotInterval.SixtyMinutes:
                                    appointmentTimeSpan = new TimeSpan(1, 0, 0);
                                    break;
                                case TimeSlotInterval.TenMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 10, 0);
                                    break;
                                case TimeSlotInterval.ThreeMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 3, 0);
                                    break;
                                case TimeSlotInterval.TwelveMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 12, 0);
                                    break;
                                case TimeSlotInterval.TwentyMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 20, 0);
                                    break;
                                case TimeSlotInterval.TwoMinutes:
                                    appointmentTimeSpan = new TimeSpan(0, 2, 0);
                                    break;
                                // Any interval not listed above falls back to thirty minutes.
                                default:
                                    appointmentTimeSpan = new TimeSpan(0, 30, 0);
                                    break;
                            }
                        }

                        // A one-hour appointment dropped on the 14:00 slot ends at 15:00.
                        appointment.EndDateTime = appointment.StartDateTime.Add(appointmentTimeSpan);
                    }
                }
            }

            // handle the drop
            _schedule.HandleDragDrop(activeDay, e, this);
            // Runs for every drop, retimed or not, after the schedule has handled the drop.
            _schedule.RaiseDayChanged();
        }

        private void dvwDay_DragOver(object sender, DragEventArgs e)
        {
            Day activeDay = dvwDay.CalendarInfo.ActiveDay;
            // Drag-over handling is left to the schedule, which receives the active day along with
            // the event.
            _schedule.HandleDragOver(activeDay, e);
        }

        #endregion

    }
}
