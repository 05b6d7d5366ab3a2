/*
 * Binds a ScheduleGUIO to the wviewMain schedule view and passes the view's drag-and-drop, delete,
 * edit and "more activities" events on to that schedule. The Schedule property must be set first:
 * while it is null every handler returns early or cancels, and the public methods do nothing.
 * Read-only mode comes from two places. The schedule's own IsReadOnly flag blocks the handlers,
 * and setGUItoReadOnlyMode switches off dropping and the whole view. SelectedWeek turns the
 * schedule's selected date into a seven-day range, which the Outlook export uses to pick
 * appointments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using dalnetix.Client.Win.SharedStrings.Resources;
using Infragistics.Win.UltraWinSchedule;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls.Planning;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using Day = Infragistics.Win.UltraWinSchedule.Day;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    /// <summary>
    /// Week view of one schedule, the week of the selected day. Appointments are moved between
    /// days by drag and drop and deleted with the planner's checks; in-place editing is refused.
    /// </summary>
    public partial class ScheduleWeekOverviewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Null until Schedule is set, and every handler checks it before use.
        /// </summary>
        private ScheduleGUIO _schedule;

        public ScheduleWeekOverviewCTRL()
        {
            InitializeComponent();
            // Set after InitializeComponent so that it applies to the view the designer created.
            wviewMain.DrawFilter = UIElementDrawFilter.Instance;
        }

        /// <summary>
        /// Raised with the day whose "more activities" indicator was clicked, so that the host can
        /// show that day's full list.
        /// </summary>
        public event EventHandler<ViewMoreActivityClickEventArgs> ViewMoreActivityClick;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule
        {
            get { return _schedule; }
            set
            {
                _schedule = value;
                // Clearing the schedule also unbinds the view's calendar info and look, so the
                // view no longer shows the old schedule.
                wviewMain.CalendarInfo = value == null ? null : value.CalendarInfo;
                wviewMain.CalendarLook = value == null ? null : value.CalendarLook;
                if (value != null)
                {
                    // Weekends are hidden where the week starts on Saturday or Sunday, as in the
                    // month overview.
                    wviewMain.WeekendDisplayStyle = value.CalendarInfo.FirstDayOfWeek == FirstDayOfWeek.Sunday || value.CalendarInfo.FirstDayOfWeek == FirstDayOfWeek.Saturday
                        ? WeekendDisplayStyleEnum.Hidden
                        : WeekendDisplayStyleEnum.Full;
                }
            }
        }

        /// <summary>First and last date of the week of the selected day.</summary>
        private (DateTime From, DateTime To) SelectedWeek
        {
            get
            {
                DateTime day = _schedule.SelectedDate.Date;
                // Any first day other than Sunday or Saturday is treated as Monday.
                System.DayOfWeek first = _schedule.CalendarInfo.FirstDayOfWeek switch
                {
                    FirstDayOfWeek.Sunday => System.DayOfWeek.Sunday,
                    FirstDayOfWeek.Saturday => System.DayOfWeek.Saturday,
                    _ => System.DayOfWeek.Monday
                };
                // This counts the days back from the selected day to the week's first day, and
                // adding 7 keeps the result non-negative before the modulo. For example, a
                // Wednesday (3) in a Monday week (1) gives (3-1+7)%7 = 2, so the range runs from
                // Monday to Sunday. A Sunday (0) in a Monday week gives (0-1+7)%7 = 6, which is
                // the Monday before it.
                int back = ((int)day.DayOfWeek - (int)first + 7) % 7;
                DateTime from = day.AddDays(-back);
                return (from, from.AddDays(6));
            }
        }

        /// <summary>
        /// Reapplies the appointments' appearance from the schedule, then lays the view out again
        /// so the change shows.
        /// </summary>
        public void refreshData()
        {
            if (_schedule == null)
                return;
            _schedule.UpdateAppointmentsAppearance();
            wviewMain.PerformLayout();
        }

        public void setGUItoReadOnlyMode(bool pEnable)
        {
            // Read-only mode blocks drops and disables the whole view, including selection and
            // deletion.
            wviewMain.AllowDrop = !pEnable;
            wviewMain.Enabled = !pEnable;
        }

        /// <summary>Exports the activities of the shown week to Outlook.</summary>
        public void exportToOutLook()
        {
            if (_schedule == null)
                return;
            var (from, to) = SelectedWeek;
            // Only appointments whose start date falls in the selected week are kept; those with
            // no ActivityVO are dropped, so the count reported to the user is the number actually
            // handed to Outlook.
            List<ActivityVO> activityList = _schedule.CalendarInfo.Appointments
                .Where(a => a.StartDateTime.Date >= from && a.StartDateTime.Date <= to)
                .Select(a => _schedule.getActivityVO(a))
                .Where(a => a != null)
                .ToList();
            // The message box appears only when the upload reports success.
            if (OutlookUtil.UploadEventsToOutlook(activityList, from, to))
            {
                AppMessageBox.Show(string.Format(Strings.activitiesExportedToOutlook, activityList.Count), Strings.activitiesExportedHeader, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void wviewMain_ActivitiesDragComplete(object sender, ActivitiesDragCompleteEventArgs e)
        {
            // A cancelled drag saves nothing.
            if (_schedule == null || _schedule.IsReadOnly || e.Canceled)
                return;
            // This walks a copy of the selected appointments. Each one on an open day is saved on
            // its own.
            foreach (Appointment appointment in _schedule.CalendarInfo.SelectedAppointments.ToList())
            {
                // A move onto a closed day is not saved; the other moves are saved.
                if (_schedule.GetScheduleDay(appointment.Day.Date).IsClosed)
                    continue;
                _schedule.updateActivityFromAppointmentAndSave(appointment);
            }
            // Raised once after the whole loop, even when every appointment was skipped.
            _schedule.RaiseDayChanged();
        }

        private void wviewMain_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
        {
            // Every in-place edit is refused.
            e.Cancel = true;
        }

        private void wviewMain_MoreActivityIndicatorClicked(object sender, MoreActivityIndicatorClickedEventArgs e)
        {
            ViewMoreActivityClick?.Invoke(this, new ViewMoreActivityClickEventArgs(e.Day));
        }

        private void wviewMain_DragOver(object sender, DragEventArgs e)
        {
            if (_schedule == null || _schedule.IsReadOnly)
                return;
            // The drag coordinates are in screen space, so they are turned into view coordinates
            // before the day under the cursor is found.
            Day day = wviewMain.GetDayFromPoint(wviewMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            _schedule.HandleDragOver(day, e);
        }

        private void wviewMain_DragDrop(object sender, DragEventArgs e)
        {
            if (_schedule == null || _schedule.IsReadOnly)
                return;
            Day day = wviewMain.GetDayFromPoint(wviewMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            // The schedule handles the drop on that day, and then listeners are told that the day
            // changed.
            _schedule.HandleDragDrop(day, e, this);
            _schedule.RaiseDayChanged();
        }

        private void wviewMain_BeforeActivitiesDeleted(object sender, BeforeActivitiesDeletedEventArgs e)
        {
            // This turns off the control's own delete prompt, so the user sees only the styled
            // confirmation below.
            e.DisplayPromptMsg = false;
            if (_schedule == null || _schedule.IsReadOnly)
            {
                e.Cancel = true;
                return;
            }
            // A snapshot of the selection is taken before the confirmation dialog, and this same
            // list is passed to deleteAppointments.
            List<Appointment> selected = _schedule.CalendarInfo.SelectedAppointments.ToList();
            foreach (Appointment item in selected)
            {
                // A single appointment whose tag is not an ActivityVO, whose type is used in a
                // state machine, or that fails ValidateActivity cancels the whole deletion.
                if (!(item.Tag is ActivityVO activity) || activity.Type.IsUsedInStateMachine || !ScheduleGUIO.ValidateActivity(activity, null))
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Deletion goes ahead only when the user confirms; declining cancels the event.
            if (StyledDialog.ConfirmDestructive(this, SharedStringsHelper.Text("capConfirmation", "Confirmation"), SharedStringsHelper.Text("msgConfirmDeleteActivities", "Do you really want to delete this activity?"), Strings.cmdDelete))
                _schedule.deleteAppointments(selected);
            else
                e.Cancel = true;
        }
    }
}
