/*
 * A multi-month calendar navigator bound to a ScheduleGUIO that colours each day by its schedule
 * state. Both updateMonthView overloads ask the schedule for the day records in a range and paint
 * each with paintTheDay against the first open day. They then grey and italicise days whose fresh
 * ScheduleDayBO reports IsVacation. refreshData repaints the schedule's selected month or a given
 * range, and BeforeMonthScroll repaints the months about to appear. Drags and drops go to the
 * schedule with the day under the cursor. Mouse movement shows a per-day tooltip from the
 * schedule, tracked by _mouseCurrentDate so it changes only when the hovered day changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolTip;
using Day = Infragistics.Win.UltraWinSchedule.Day;
using MonthViewMulti = Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public class ScheduleMonthViewCTRL : AppBaseUserControl
    {
        protected UltraMonthViewMulti mvwMain;
        private IContainer components = null;
        /// <summary>
        /// Holds the per-day looks; GetDayLook with true creates a look for a date on first use, so
        /// any day can be styled.
        /// </summary>
        protected UltraCalendarLook calLookMain;
        private UltraToolTipManager toolTipManager;

        private ScheduleGUIO _schedule = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule
        {
            get { return _schedule; }
            set
            {
                _schedule = value;
                // Only the calendar info is shared here; the look stays calLookMain, which the
                // painting code writes into.
                this.CalendarInfo = (value == null ? null : _schedule.CalendarInfo);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UltraCalendarInfo CalendarInfo
        {
            get { return mvwMain.CalendarInfo; }
            set { mvwMain.CalendarInfo = value; }
        }

        public MonthViewMulti.VisibleMonths VisibleMonths
        {
            get { return mvwMain.VisibleMonths; }
        }

        public ScheduleMonthViewCTRL()
        {
            InitializeComponent();

            InitializeComponents();
        }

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

        public void refreshData()
        {
            if (_schedule != null)
            {
                // Repaints only the schedule's selected month; the other overload covers arbitrary
                // ranges.
                updateMonthView(_schedule.SelectedMonth);
            }
        }

        protected void updateMonthView(Month pMonth)
        {
            // The range covers the whole month, so a 30-day month gives days 1 to 30.
            List<ScheduleDayBO> days = _schedule.GetScheduleDayInRange(new DateTime(pMonth.Year.YearNumber, pMonth.MonthNumber, 1), new DateTime(pMonth.Year.YearNumber, pMonth.MonthNumber, pMonth.DaysInMonth));
            // GetFirstOpen's result is dereferenced directly, so the schedule must return a day
            // here.
            ScheduleDayVO firstOpen = _schedule.GetFirstOpen().Values;
            foreach (ScheduleDayBO day in days)
            {
                paintTheDay(day, firstOpen);
            }
            // This pass runs after painting, so a vacation day's foreground colour and italics
            // override what paintTheDay set.
            for (int i = 1; i <= pMonth.DaysInMonth; i++)
            {
                DateTime date = new DateTime(pMonth.Year.YearNumber, pMonth.MonthNumber, i);
                // The day object is built with a null second argument only to ask IsVacation for
                // that date.
                ScheduleDayBO scheduleDayCol = new ScheduleDayBO(date, null);
                if (scheduleDayCol.IsVacation)
                {
                    DayLook wendarylook = calLookMain.GetDayLook(date, true);
                    wendarylook.Appearance.ForeColor = System.Drawing.Color.LightGray;
                    wendarylook.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
                }
            }
        }

        private void paintTheDay(ScheduleDayBO d, ScheduleDayVO activeDay)
        {
            DayLook daylook = calLookMain.GetDayLook(d.Values.Date, true);
            // Clears earlier colours so a day whose state changed does not keep its old look.
            daylook.ResetAppearance();
            // Foreground: closed is black, disabled is gray italic, completed is green, and any
            // other open day is dark orange.
            if (d.Values.Closed)
                daylook.Appearance.ForeColor = Color.Black;
            else if (d.IsDisabled)
            {
                daylook.Appearance.ForeColor = Color.Gray;
                daylook.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
            }
            else
            {
                if (d.IsCompleted)
                    daylook.Appearance.ForeColor = Color.FromArgb(0, 210, 50);
                else
                    daylook.Appearance.ForeColor = Color.DarkOrange;
            }

            // Closed and disabled days return early, so the light-green first-open highlight is
            // applied only to an open, enabled day whose date matches.
            if (d.Values.Closed == true)
            {
                daylook.Appearance.BackColor = Color.Silver;
                return;
            }

            if (d.IsDisabled == true)
            {
                daylook.Appearance.BackColor = Color.WhiteSmoke;
                return;
            }

            if (activeDay != null)
            {
                if (d.Values.Date == activeDay.Date)
                    daylook.Appearance.BackColor = Color.LightGreen;
            }
        }

        public void refreshData(DateTime pFrom, DateTime pTo)
        {
            if (_schedule != null)
            {
                updateMonthView(pFrom, pTo);
            }
        }

        protected void updateMonthView(DateTime pFrom, DateTime pTo)
        {
            List<ScheduleDayBO> sddarray = _schedule.GetScheduleDayInRange(pFrom, pTo);
            // A null or empty list skips painting and the GetFirstOpen call, but the vacation pass
            // below still runs.
            if (sddarray != null && sddarray.Count > 0)
            {
                ScheduleDayVO firstOpen = _schedule.GetFirstOpen().Values;
                foreach (ScheduleDayBO day in sddarray)
                {
                    paintTheDay(day, firstOpen);
                }
            }

            // The loop starts at pFrom's date at midnight and runs through pTo inclusive. A pFrom
            // with a time of day therefore still includes its own day.
            for (DateTime dt = new DateTime(pFrom.Year, pFrom.Month, pFrom.Day); dt <= pTo; dt = dt.AddDays(1))
            {
                ScheduleDayBO scheduleDayCol = new ScheduleDayBO(dt, null);
                if (scheduleDayCol.IsVacation)
                {
                    DayLook wendarylook = calLookMain.GetDayLook(dt, true);
                    wendarylook.Appearance.ForeColor = System.Drawing.Color.Gray;
                    wendarylook.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
                }
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mvwMain = new UltraMonthViewMulti();
            this.calLookMain = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).BeginInit();
            this.SuspendLayout();
            // 
            // mvwMain
            // 
            this.mvwMain.AllowDrop = true;
            this.mvwMain.AllowWeekSelection = false;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.mvwMain.Appearance = appearance1;
            this.mvwMain.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXP;
            this.mvwMain.CalendarLook = this.calLookMain;
            this.mvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mvwMain.Location = new System.Drawing.Point(0, 0);
            this.mvwMain.Name = "mvwMain";
            this.mvwMain.PlaceHoldersVisible = true;
            this.mvwMain.Size = new System.Drawing.Size(167, 136);
            this.mvwMain.TabIndex = 24;
            this.mvwMain.UseAlternateMonthAppearances = true;
            this.mvwMain.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.mvwMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.mvwMain.WeekNumbersVisible = true;
            this.mvwMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.mvwMain_DragDrop);
            this.mvwMain.DragOver += new System.Windows.Forms.DragEventHandler(this.mvwMain_DragOver);
            this.mvwMain.BeforeMonthScroll += new Infragistics.Win.UltraWinSchedule.BeforeMonthScrollEventHandler(this.mvwMain_BeforeMonthScroll);
            this.mvwMain.MouseMove += new MouseEventHandler(mvwMain_MouseMove);
            this.AllowDrop = true;
            this.Controls.Add(this.mvwMain);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ScheduleMonthViewCTRL";
            this.Size = new System.Drawing.Size(171, 138);
            ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void InitializeComponents()
        {
            // In the designer the appearances and tooltip manager are not created.
            if (IsDesignMode)
                return;

            Infragistics.Win.Appearance activeDayAppearance = new Infragistics.Win.Appearance();
            activeDayAppearance.BackColor = System.Drawing.Color.Moccasin;
            activeDayAppearance.ForeColor = System.Drawing.Color.Black;
            calLookMain.ActiveDayAppearance = activeDayAppearance;
            Infragistics.Win.Appearance holidayAppearance = new Infragistics.Win.Appearance();
            holidayAppearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
            holidayAppearance.ForeColor = System.Drawing.Color.Gray;
            calLookMain.HolidayAppearance = holidayAppearance;
            // With an initial delay of zero, a day's tooltip appears as soon as MouseMove shows
            // it.
            toolTipManager = new UltraToolTipManager();
            toolTipManager.InitialDelay = 0;
            toolTipManager.AutoPopDelay = 0;
            toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
        }

        /// <summary>
        /// Repaints every month that will be visible after the scroll, starting at the new first
        /// visible month, before the scroll happens.
        /// </summary>
        public virtual void mvwMain_BeforeMonthScroll(object sender, BeforeMonthScrollEventArgs e)
        {
            // Example: with three visible months and a new first month M, the range runs from day
            // 1 of M to the last day of M+2. Math.Max keeps at least one month when the count is
            // zero.
            DateTime firstVisible = new DateTime(e.NewFirstMonth.Year.YearNumber, e.NewFirstMonth.MonthNumber, 1);
            updateMonthView(firstVisible, firstVisible.AddMonths(Math.Max(1, mvwMain.VisibleMonths.Count)).AddDays(-1));
        }

        /// <summary>
        /// Virtual and protected so a subclass can scroll a month into view without reaching into
        /// mvwMain.
        /// </summary>
        protected virtual void EnsureVisible(Month month)
        {
            mvwMain.EnsureVisible(month);
        }

        private void mvwMain_DragOver(object sender, DragEventArgs e)
        {
            // Converts the screen coordinates to client ones before hit-testing; the schedule
            // receives a null day when the cursor is off a day cell.
            Day dayFromPoint = this.mvwMain.GetDayFromPoint(this.mvwMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            this._schedule.HandleDragOver(dayFromPoint, e);
        }

        private void mvwMain_DragDrop(object sender, DragEventArgs e)
        {
            Day dayFromPoint = this.mvwMain.GetDayFromPoint(this.mvwMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            this._schedule.HandleDragDrop(dayFromPoint, e, this);
        }

        /// <summary>
        /// Starts at DateTime.MinValue so the first hover over any real day counts as a change.
        /// </summary>
        private DateTime _mouseCurrentDate = DateTime.MinValue;

        private void mvwMain_MouseMove(object sender, MouseEventArgs e)
        {
            Day day = mvwMain.GetDayFromPoint(e.Location);
            if (day == null)
            {
                toolTipManager.HideToolTip();
                return;
            }
            if (day.Date != _mouseCurrentDate)
            {
                _mouseCurrentDate = day.Date;
                toolTipManager.HideToolTip();
                // The schedule builds the tooltip from its day record; a null result leaves no
                // tooltip shown.
                UltraToolTipInfo dayToolTip = _schedule.getToolTip(this._schedule.GetScheduleDay(day.Date));
                if (dayToolTip != null)
                {
                    toolTipManager.SetUltraToolTip(mvwMain, dayToolTip);
                    toolTipManager.ShowToolTip(mvwMain);
                }
            }
        }

        /// <summary>
        /// Attaches the handler to this control and its direct child controls present at call time.
        /// Controls added later are not covered, and a second call attaches it again.
        /// </summary>
        public void RegisterDoubleClickEvent(EventHandler eh)
        {
            this.DoubleClick += eh;
            foreach (Control ctrl in Controls)
            {
                ctrl.DoubleClick += eh;
            }
        }

        public void setGUItoReadOnlyMode(bool pEnable)
        {
            // Only drops are blocked; the view stays enabled so months can still be browsed.
            this.mvwMain.AllowDrop = !pEnable;
        }

    }
}
