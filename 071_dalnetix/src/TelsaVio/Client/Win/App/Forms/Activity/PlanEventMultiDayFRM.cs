/*
 * Creates one activity of the chosen type for each day from the start date to the end date, every
 * one from the same start time to the same end time. refreshData must run before the form is
 * shown, because it fills the type list and starts both dates on the planner's selected day. On
 * OK, each day passes through the weekend and closed-day checks. Every kept day gets its own
 * ActivityVO, which is handed to CurrentSchedule.updateActivity.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    /// <summary>
    /// Plans one activity type over several days of a planner: one activity a day from the first to
    /// the last date, at the same time of day, skipping closed days (and weekends when asked).
    /// </summary>
    public class PlanEventMultiDayFRM : AppBaseForm
    {
        private readonly ComboBox cboType;
        private readonly DateTimePicker dtpFrom;
        private readonly DateTimePicker dtpTo;
        private readonly DateTimePicker dtpTimeFrom;
        private readonly DateTimePicker dtpTimeTo;
        private readonly CheckBox chkSkipWeekends;
        private readonly Button cmdOK;
        private readonly Button cmdCancel;

        public PlanEventMultiDayFRM()
        {
            // Two columns: each row holds a caption label followed by its editor.
            var tbl = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            cboType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
            dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short };
            dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short };
            dtpTimeFrom = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
            dtpTimeTo = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
            // Starts checked, so weekends are skipped unless the user clears the box.
            chkSkipWeekends = new CheckBox { Text = "Skip weekends", Checked = true, AutoSize = true };
            foreach (var (caption, editor) in new (string, Control)[]
                     {
                         ("Activity type", cboType), ("From", dtpFrom), ("To", dtpTo),
                         ("Time from", dtpTimeFrom), ("Time to", dtpTimeTo), (string.Empty, chkSkipWeekends)
                     })
            {
                tbl.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
                tbl.Controls.Add(editor);
            }

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cmdOK = new Button { Text = "OK" };
            cmdOK.Click += cmdOK_Click;
            pnlButtons.Controls.Add(cmdCancel);
            pnlButtons.Controls.Add(cmdOK);
            Controls.Add(tbl);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            Text = "Plan activity for several days";
            Width = 420;
            Height = 300;
        }

        /// <summary>The planner the activities are saved to (its owner, update-request mode and days).</summary>
        public ScheduleGUIO CurrentSchedule { get; set; }

        /// <summary>Fills the activity types and starts the range on the planner's selected day.</summary>
        public void refreshData()
        {
            cboType.DataSource = ActivityTypeSL.Instance.List.ToList();
            // With no planner, the range starts today.
            DateTime start = CurrentSchedule?.SelectedDate.Date ?? DateTime.Today;
            dtpFrom.Value = start;
            dtpTo.Value = start;
            // The default times are 08:00 to 16:00. Only their time of day is used later, so the
            // date part of these pickers does not matter.
            dtpTimeFrom.Value = start.AddHours(8);
            dtpTimeTo.Value = start.AddHours(16);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // With no planner or no type chosen, nothing happens and the form stays open.
                if (CurrentSchedule == null || cboType.SelectedItem is not ActivityTypeVO type)
                {
                    return;
                }
                // The range may be a single day, but the end time must be strictly later than the
                // start time, so a 16:00 to 08:00 span is rejected.
                if (dtpTo.Value.Date < dtpFrom.Value.Date || dtpTimeTo.Value.TimeOfDay <= dtpTimeFrom.Value.TimeOfDay)
                {
                    MessageBox.Show(this, "The end must be after the start.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Both ends are included. For a Friday-to-Monday range with weekends skipped,
                // activities are made only for Friday and Monday.
                for (DateTime day = dtpFrom.Value.Date; day <= dtpTo.Value.Date; day = day.AddDays(1))
                {
                    if (chkSkipWeekends.Checked && (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday))
                    {
                        continue;
                    }
                    // The planner decides which days are closed, and those days get no activity.
                    if (CurrentSchedule.IsDayClosed(day))
                    {
                        continue;
                    }

                    // The date is joined with each picked time of day; with the defaults, a 10
                    // March entry runs from 08:00 to 16:00 that day.
                    var activity = new ActivityVO(type)
                    {
                        DateFrom = day + dtpTimeFrom.Value.TimeOfDay,
                        DateTo = day + dtpTimeTo.Value.TimeOfDay
                    };
                    // Each day is handed over on its own, so if a later day throws, the earlier
                    // days stay saved and the form stays open.
                    CurrentSchedule.updateActivity(activity);
                }

                // Reached only when every day went through without an error.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
