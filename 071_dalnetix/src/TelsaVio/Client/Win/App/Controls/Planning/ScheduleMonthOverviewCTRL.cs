/*
 * A single-month appointment view bound to a ScheduleGUIO. Setting Schedule hands that schedule's
 * calendar info and look to the view, and the view's events are passed on to the schedule. Drags
 * start from mouse movement, and drop targets are resolved to the day under the cursor for the
 * schedule's drag handlers. Completed moves are saved one appointment at a time, except those
 * landing on closed days. Deletions are checked per activity and confirmed first, and in-place
 * editing is always cancelled. Most handlers read Schedule.IsReadOnly first, so Schedule must be
 * set before the view raises events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinSchedule;
using welvolor.dalnetix.Client.Win.App.Controls.Planning;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using Day = Infragistics.Win.UltraWinSchedule.Day;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public class ScheduleMonthOverviewCTRL : AppBaseUserControl
    {
        protected UltraMonthViewSingle mviewMain;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Backing field for Schedule; it stays null until a schedule is assigned, and refreshData
        /// and the handlers test it.
        /// </summary>
        private ScheduleGUIO _schedule = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule
        {
            get { return _schedule; }
            set
            {
                _schedule = value;
                // A null value clears both the calendar info and the look, so the view is left
                // unbound.
                this.CalendarInfo = (value == null ? null : _schedule.CalendarInfo);
                this.mviewMain.CalendarLook = (value == null ? null : _schedule.CalendarLook);
                if (_schedule != null)
                {
                    // CalendarInfo here already returns the schedule's info just assigned. A week
                    // starting on Sunday or Saturday hides weekends, and any other first day shows
                    // them in full.
                    if (CalendarInfo.FirstDayOfWeek == FirstDayOfWeek.Sunday || CalendarInfo.FirstDayOfWeek == FirstDayOfWeek.Saturday)
                        this.mviewMain.WeekendDisplayStyle = WeekendDisplayStyleEnum.Hidden;
                    else
                        this.mviewMain.WeekendDisplayStyle = WeekendDisplayStyleEnum.Full;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UltraCalendarInfo CalendarInfo
        {
            // Pure pass-through to the view, so Schedule's setter and this property read and write
            // the same object.
            get { return mviewMain.CalendarInfo; }
            set { mviewMain.CalendarInfo = value; }
        }

        public ScheduleMonthOverviewCTRL()
        {
            InitializeComponent();

            // Runs after the designer code because it configures mviewMain, which only exists once
            // InitializeComponent has built it.
            InitializeComponents();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Overrides
        /// <summary>
        /// Re-applies appointment appearances from the schedule, then re-lays out the view so the
        /// change shows; nothing happens while no schedule is bound.
        /// </summary>
        public void refreshData()
        {
            if (_schedule != null)
            {
                _schedule.UpdateAppointmentsAppearance();
                this.mviewMain.PerformLayout();
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mviewMain = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            ((System.ComponentModel.ISupportInitialize)(this.mviewMain)).BeginInit();
            this.SuspendLayout();
            // 
            // mviewMain
            // 
            this.mviewMain.AllowDrop = true;
            this.mviewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mviewMain.Location = new System.Drawing.Point(0, 0);
            this.mviewMain.Name = "mviewMain";
            this.mviewMain.Size = new System.Drawing.Size(926, 356);
            this.mviewMain.TabIndex = 0;
            this.mviewMain.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.mviewMain_ActivitiesDragComplete);
            this.mviewMain.DragOver += new System.Windows.Forms.DragEventHandler(this.mviewMain_DragOver);
            this.mviewMain.BeforeActivitiesDeleted += new Infragistics.Win.UltraWinSchedule.BeforeActivitiesDeletedEventHandler(this.mviewMain_BeforeActivitiesDeleted);
            this.mviewMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.mviewMain_DragDrop);
            this.mviewMain.MouseMove += new MouseEventHandler(mviewMain_MouseMove);
            this.mviewMain.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.mviewMain_BeforeAppointmentEdit);
            this.mviewMain.MoreActivityIndicatorClicked += new Infragistics.Win.UltraWinSchedule.MoreActivityIndicatorClickedEventHandler(this.mviewMain_MoreActivityIndicatorClicked);
            this.Controls.Add(this.mviewMain);
            this.Name = "ScheduleMonthOverviewCTRL";
            this.Size = new System.Drawing.Size(926, 356);
            ((System.ComponentModel.ISupportInitialize)(this.mviewMain)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Local methods
        private void InitializeComponents()
        {
            mviewMain.DrawFilter = UIElementDrawFilter.Instance;
        }

        private void mviewMain_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
            if (Schedule.IsReadOnly) return;
            if (!e.Canceled)
            {
                if (_schedule != null)
                {
                    // The selected appointments are the ones that were dragged, so each moved
                    // appointment is saved on its own.
                    foreach (Appointment appo in this._schedule.CalendarInfo.SelectedAppointments)
                    {
                        // An appointment that lands on a closed day is not saved. The others are
                        // saved and RaiseDayChanged tells listeners once after the loop.
                        if (_schedule.GetScheduleDay(appo.Day.Date).IsClosed)
                        {
                            continue;
                        }
                        _schedule.updateActivityFromAppointmentAndSave(appo);
                    }
                    // Raised once per drag even if every appointment was skipped for a closed day.
                    _schedule.RaiseDayChanged();
                }
            }
        }

        private void mviewMain_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
        {
            // Every edit attempt is cancelled, so appointments cannot be edited in place in this
            // view.
            e.Cancel = true;
        }

        private void mviewMain_MoreActivityIndicatorClicked(object sender, MoreActivityIndicatorClickedEventArgs e)
        {
            // Hands the clicked day to subscribers; with no subscribers the click does nothing.
            ViewMoreActivityClick?.Invoke(this, new ViewMoreActivityClickEventArgs(e.Day));
        }

        private void mviewMain_DragOver(object sender, DragEventArgs e)
        {
            if (Schedule.IsReadOnly) return;
            // DragEventArgs carries screen coordinates, so they are converted to client
            // coordinates before hit-testing. Outside a day cell the day may be null, and it is
            // passed on unchanged.
            Day dayFromPoint = this.mviewMain.GetDayFromPoint(this.mviewMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            _schedule.HandleDragOver(dayFromPoint, e);
        }

        private void mviewMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (Schedule.IsReadOnly) return;
            // A drag starts only while the left button is held and at least one appointment is
            // selected; the selected-appointments collection itself is the drag data.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && mviewMain.CalendarInfo.SelectedAppointments.Count > 0)
                DoDragDrop(mviewMain.CalendarInfo.SelectedAppointments, DragDropEffects.Copy);
        }

        private void mviewMain_DragDrop(object sender, DragEventArgs e)
        {
            if (Schedule.IsReadOnly) return;
            Day dayFromPoint = this.mviewMain.GetDayFromPoint(this.mviewMain.PointToClient(new Point(e.X, e.Y)));
            _schedule.HandleDragDrop(dayFromPoint, e, this);
            // Unlike the drag-complete path, listeners are notified after every drop here.
            _schedule.RaiseDayChanged();
        }

        public event EventHandler<ViewMoreActivityClickEventArgs> ViewMoreActivityClick;

        private void mviewMain_BeforeActivitiesDeleted(object sender, BeforeActivitiesDeletedEventArgs e)
        {
            // The built-in prompt is switched off because the confirmation dialog below replaces
            // it.
            e.DisplayPromptMsg = false;
            if (Schedule.IsReadOnly)
            {
                e.Cancel = true;
                return;
            }
            // One failing appointment cancels the whole deletion. Each Tag is read as an
            // ActivityVO and dereferenced, so every selected appointment needs one.
            foreach (Appointment item in this.mviewMain.CalendarInfo.SelectedAppointments)
            {
                ActivityVO avo = item.Tag as ActivityVO;
                if (avo.Type.IsUsedInStateMachine == true || !ScheduleGUIO.ValidateActivity(avo, null))
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Yes lets the schedule delete the selection and the view's own delete go ahead; No
            // cancels it.
            if (StyledDialog.ConfirmDestructive(this, SharedStringsHelper.Text("capConfirmation", "Confirmation"), SharedStringsHelper.Text("msgConfirmDeleteActivities", "Do you really want to delete this activity?"), Strings.cmdDelete))
            {
                _schedule.deleteAppointments(this.mviewMain.CalendarInfo.SelectedAppointments);
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// True blocks drops and disables the whole view; false restores both.
        /// </summary>
        public void setGUItoReadOnlyMode(bool pEnable)
        {
            this.mviewMain.AllowDrop = !pEnable;
            this.mviewMain.Enabled = !pEnable;
        }

        public void exportToOutLook()
        {
            List<ActivityVO> activityList = new List<ActivityVO>();
            // Gathers every appointment in the month of the active day, not only the visible ones.
            foreach (Appointment schedActivity in mviewMain.CalendarInfo.ActiveDay.Month.Appointments.All)
            {
                activityList.Add(Schedule.getActivityVO(schedActivity));
            }
            DateTime firstMonthinWeek = this.mviewMain.CalendarInfo.ActiveDay.Date;
            // The range is day 1 through the month's last day, so a 30-day month gives days 1 to
            // 30. The count message appears only when the upload reports success.
            if (OutlookUtil.UploadEventsToOutlook(activityList, new DateTime(firstMonthinWeek.Year, firstMonthinWeek.Date.Month, 1), new DateTime(firstMonthinWeek.Year, firstMonthinWeek.Month, this.mviewMain.CalendarInfo.ActiveDay.Month.DaysInMonth)))
            {
                AppMessageBox.Show(string.Format(Strings.activitiesExportedToOutlook, activityList.Count), Strings.activitiesExportedHeader, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
    }
}
