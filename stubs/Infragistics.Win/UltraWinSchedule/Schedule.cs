// Stand-in for Infragistics.Win.UltraWinSchedule (Infragistics Windows Forms scheduling): the
// calendar info component holding appointments, the look component, and the day, month and
// calendar-combo views with their events. Each view shows in the nearest Windows Forms control
// filling it (a DataGridView of time slots or of the month's days with their appointments, a
// MonthCalendar, a DateTimePicker), whose mouse, key and drag events are the view's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// Each view keeps the shared UltraCalendarInfo and the Windows Forms control filling it in
    /// step. On every idle pass, ShowCalendar rebuilds that control from the active day and the
    /// appointments, with Syncing set so the control's own selection and value events are ignored.
    /// User picks flow the other way through Select, which sets ActiveDay only when the date
    /// differs and replaces SelectedAppointments with those overlapping the picked range. Fill
    /// compares headers, tags and texts and rebuilds a grid only on a difference, so a repeated
    /// idle pass keeps the user's selection. Deleting raises the view's cancelable event, then
    /// removes the appointments; the multi-month view keeps its own visible-month list, refilled by
    /// EnsureVisible.
    /// </summary>
    public enum DayOfWeekEnum { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum WeekendDisplayStyleEnum { Full, Hidden }
    public enum UltraDayViewAction { DeleteSelectedAppointments }
    public enum FirstDayOfWeek { Default, Monday, Saturday, Sunday, SystemDefault }
    public enum ResizeMode { Default, TogglesMonthDimensions }
    public enum TimeSlotInterval { Default, FifteenMinutes, FiveMinutes, FourMinutes, OneMinute, SixMinutes, SixtyMinutes, TenMinutes, ThirtyMinutes, ThreeMinutes, TwelveMinutes, TwentyMinutes, TwoMinutes }
    public enum TipStyleActivity { Default }

    /// <summary>The calendar data the views share: the appointments, the active day, the work days.</summary>
    public class UltraCalendarInfo : Component
    {
        private Day _activeDay;

        public UltraCalendarInfo() { }
        public UltraCalendarInfo(IContainer container) { container?.Add(this); }

        public string SettingsKey { get; set; }
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
        /// <summary>The last date the calendar offers.</summary>
        public DateTime MaxDate { get; set; } = DateTime.MaxValue;
        public AppointmentsCollection Appointments { get; } = new AppointmentsCollection();
        public SelectedAppointmentsCollection SelectedAppointments { get; } = new SelectedAppointmentsCollection();
        public DaysOfWeekCollection DaysOfWeek { get; } = new DaysOfWeekCollection();

        public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;

        public Day ActiveDay
        {
            get => _activeDay;
            set
            {
                _activeDay = value;
                AfterActiveDayChanged?.Invoke(this, new AfterActiveDayChangedEventArgs(value));
            }
        }

        /// <summary>
        /// The create argument is ignored, and a new Day is built on every call; in Infragistics,
        /// create decides whether a missing Day is made. Day equality is by date, so comparing the
        /// returned days still works.
        /// </summary>
        public Day GetDay(DateTime date, bool create) => new Day(date.Date, this);

        public Month GetMonth(int month, int year) => new Month(year, month, this);
    }

    public class DaysOfWeekCollection : IEnumerable<DayOfWeek>
    {
        private readonly Dictionary<DayOfWeekEnum, DayOfWeek> _days = new Dictionary<DayOfWeekEnum, DayOfWeek>();

        public DayOfWeek this[DayOfWeekEnum day] => _days.TryGetValue(day, out var d) ? d : _days[day] = new DayOfWeek(day);

        /// <summary>All seven days, Sunday first.</summary>
        public IEnumerator<DayOfWeek> GetEnumerator()
        {
            foreach (DayOfWeekEnum day in Enum.GetValues(typeof(DayOfWeekEnum)))
                yield return this[day];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DayOfWeek
    {
        internal DayOfWeek(DayOfWeekEnum day)
        {
            Day = day;
            IsWorkDay = day != DayOfWeekEnum.Saturday && day != DayOfWeekEnum.Sunday;
        }

        public DayOfWeekEnum Day { get; }
        public bool IsWorkDay { get; set; }
    }

    /// <summary>How days look; per-day looks are kept by date.</summary>
    public class UltraCalendarLook : Component
    {
        private readonly Dictionary<DateTime, DayLook> _dayLooks = new Dictionary<DateTime, DayLook>();

        public UltraCalendarLook() { }
        public UltraCalendarLook(IContainer container) { container?.Add(this); }

        public Appearance ActiveDayAppearance { get; set; } = new Appearance();
        public Appearance HolidayAppearance { get; set; } = new Appearance();

        public DayLook GetDayLook(DateTime date, bool create)
        {
            if (!_dayLooks.TryGetValue(date.Date, out var look) && create) _dayLooks[date.Date] = look = new DayLook();
            return look;
        }
    }

    public abstract class UltraScheduleControlBase : Control, UltraControlBase
    {
        /// <summary>Set while the view itself changes the control showing it, so its events are not taken as the user's.</summary>
        private protected bool Syncing;

        protected UltraScheduleControlBase() { IdleRefresh.Follow(this, OnIdle); }

        public string StyleSetName { get; set; }
        public UltraCalendarInfo CalendarInfo { get; set; }
        public UltraCalendarLook CalendarLook { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>Fills the view with the control that shows it; that control's mouse, key and drag events are raised as the view's.</summary>
        private protected void Show(Control view)
        {
            view.Dock = DockStyle.Fill;
            view.AllowDrop = true;
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseMove += (s, e) => OnMouseMove(e);
            view.Click += (s, e) => OnClick(e);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.DragEnter += (s, e) => OnDragEnter(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            view.DragLeave += (s, e) => OnDragLeave(e);
            Controls.Add(view);
        }

        /// <summary>Brings the shown control up to date with the calendar; run whenever the application is idle.</summary>
        private protected virtual void ShowCalendar() { }

        private void OnIdle()
        {
            Syncing = true;
            try { ShowCalendar(); }
            finally { Syncing = false; }
        }

        private protected DateTime ActiveDate => CalendarInfo?.ActiveDay?.Date ?? DateTime.Today;

        /// <summary>The calendar's appointments that overlap [from, to), by start.</summary>
        private protected List<Appointment> AppointmentsIn(DateTime from, DateTime to) =>
            CalendarInfo?.Appointments.Where(a => a.StartDateTime < to && (a.EndDateTime > from || a.StartDateTime >= from)).OrderBy(a => a.StartDateTime).ToList()
            ?? new List<Appointment>();

        /// <summary>The user picked days or time slots: the first becomes the active day, their appointments the selected ones.</summary>
        private protected void Select(DateTime from, DateTime to)
        {
            if (CalendarInfo == null) return;
            if (CalendarInfo.ActiveDay?.Date != from.Date) CalendarInfo.ActiveDay = CalendarInfo.GetDay(from, true);
            CalendarInfo.SelectedAppointments.Clear();
            CalendarInfo.SelectedAppointments.AddRange(AppointmentsIn(from, to));
        }

        /// <summary>A grid of read-only, wrapping text cells, each tagged with its date or time, selected a cell at a time.</summary>
        private protected static DataGridView NewGrid() => new DataGridView
        {
            ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells,
            DefaultCellStyle = { WrapMode = DataGridViewTriState.True, Alignment = DataGridViewContentAlignment.TopLeft },
        };

        /// <summary>Fills the grid with rows of (tag, text) cells under the headers, unless it already shows exactly these.</summary>
        private protected static void Fill(DataGridView grid, string[] headers, List<(DateTime Tag, string Text)[]> rows)
        {
            if (grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).SequenceEqual(headers)
                && grid.Rows.Count == rows.Count
                && rows.Select((r, i) => r.Select((c, j) => Equals(grid[j, i].Tag, c.Tag) && Equals(grid[j, i].Value, c.Text)).All(b => b)).All(b => b))
                return;
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (var header in headers) grid.Columns.Add(header, header);
            foreach (var column in grid.Columns.Cast<DataGridViewColumn>()) column.SortMode = DataGridViewColumnSortMode.NotSortable;
            foreach (var row in rows)
            {
                int index = grid.Rows.Add(row.Select(c => (object)c.Text).ToArray());
                for (int i = 0; i < row.Length; i++) grid[i, index].Tag = row[i].Tag;
            }
        }

        private protected static string Line(Appointment a) => a.AllDayEvent ? a.Subject : a.StartDateTime.ToShortTimeString() + " " + a.Subject;
    }

    /// <summary>
    /// The active day's time slots, a grid row each with the appointments that fall in it; selecting
    /// slots selects their appointments, the Delete key deletes those.
    /// </summary>
    public class UltraDayView : UltraScheduleControlBase
    {
        /// <summary>Minutes a slot, by TimeSlotInterval (Default: 30).</summary>
        private static readonly int[] Minutes = { 30, 15, 5, 4, 1, 6, 60, 10, 30, 3, 12, 20, 2 };
        private readonly DataGridView _slots = NewGrid();

        public UltraDayView()
        {
            _slots.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _slots.SelectionChanged += (s, e) =>
            {
                var rows = _slots.SelectedRows.Cast<DataGridViewRow>().Select(r => (DateTime)r.Cells[0].Tag).OrderBy(d => d).ToList();
                if (Syncing || rows.Count == 0) return;
                SelectedTimeSlotRange.StartDateTime = rows[0];
                SelectedTimeSlotRange.EndDateTime = rows[rows.Count - 1].AddMinutes(Minutes[(int)TimeSlotInterval]);
                Select(SelectedTimeSlotRange.StartDateTime, SelectedTimeSlotRange.EndDateTime);
            };
            _slots.KeyDown += (s, e) => { if (e.KeyCode == Keys.Delete) PerformAction(UltraDayViewAction.DeleteSelectedAppointments); };
            Show(_slots);
        }

        public TimeSlotInterval TimeSlotInterval { get; set; }
        public TimeSlotRange SelectedTimeSlotRange { get; } = new TimeSlotRange();

        private protected override void ShowCalendar()
        {
            int minutes = Minutes[(int)TimeSlotInterval];
            var rows = new List<(DateTime, string)[]>();
            for (var slot = ActiveDate.Date; slot < ActiveDate.Date.AddDays(1); slot = slot.AddMinutes(minutes))
                rows.Add(new[] { (slot, slot.ToShortTimeString()), (slot, string.Join(Environment.NewLine, AppointmentsIn(slot, slot.AddMinutes(minutes)).Select(Line))) });
            Fill(_slots, new[] { ActiveDate.ToShortDateString(), string.Empty }, rows);
        }

        /// <summary>
        /// Of the events declared here, only BeforeAppointmentsDeleted is ever raised, because the
        /// grid offers no resizing, moving or in-place editing of appointments; Infragistics raises
        /// these as the user does those things in the day view.
        /// </summary>
        public event AfterAppointmentResizedEventHandler AfterAppointmentResized;
        public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved;
        public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited;
        public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized;
        public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted;
        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;

        /// <summary>The time slot shown under the point, or null.</summary>
        public TimeSlot GetTimeSlotFromPoint(Point point)
        {
            var hit = _slots.HitTest(point.X, point.Y);
            return hit.RowIndex >= 0 ? new TimeSlot { StartTime = (DateTime)_slots[0, hit.RowIndex].Tag } : null;
        }

        /// <summary>Deleting asks BeforeAppointmentsDeleted first, then removes the selected appointments.</summary>
        public void PerformAction(UltraDayViewAction action)
        {
            if (action != UltraDayViewAction.DeleteSelectedAppointments || CalendarInfo == null) return;
            var selected = CalendarInfo.SelectedAppointments.ToArray();
            if (selected.Length == 0) return;
            var args = new BeforeAppointmentsDeletedEventArgs(selected);
            // DisplayPromptMsg is never read, so no confirmation prompt is shown before the
            // selected appointments are removed.
            BeforeAppointmentsDeleted?.Invoke(this, args);
            if (args.Cancel) return;
            foreach (var appointment in selected)
            {
                CalendarInfo.Appointments.Remove(appointment);
                CalendarInfo.SelectedAppointments.Remove(appointment);
            }
        }
    }

    public class TimeSlotRange
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
    }

    /// <summary>
    /// The active day's month, a grid cell a day (a row a week, weekend columns left out when hidden)
    /// listing the day's appointments; picking a day makes it active and selects its appointments,
    /// the Delete key deletes those after BeforeActivitiesDeleted.
    /// </summary>
    public class UltraMonthViewSingle : UltraScheduleControlBase
    {
        private readonly DataGridView _days = NewGrid();

        public UltraMonthViewSingle()
        {
            _days.MultiSelect = false;
            _days.CurrentCellChanged += (s, e) =>
            {
                if (!Syncing && _days.CurrentCell?.Tag is DateTime date) Select(date, date.AddDays(1));
            };
            _days.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Delete || CalendarInfo == null || CalendarInfo.SelectedAppointments.Count == 0) return;
                var args = new BeforeActivitiesDeletedEventArgs();
                // DisplayPromptMsg on these arguments defaults to true but is never read, so no
                // confirmation prompt appears whatever a handler sets.
                BeforeActivitiesDeleted?.Invoke(this, args);
                if (args.Cancel) return;
                foreach (var appointment in CalendarInfo.SelectedAppointments) CalendarInfo.Appointments.Remove(appointment);
                CalendarInfo.SelectedAppointments.Clear();
            };
            Show(_days);
        }

        private protected override void ShowCalendar()
        {
            var first = new DateTime(ActiveDate.Year, ActiveDate.Month, 1);
            var firstDay = CalendarInfo?.FirstDayOfWeek switch
            {
                FirstDayOfWeek.Monday => System.DayOfWeek.Monday,
                FirstDayOfWeek.Saturday => System.DayOfWeek.Saturday,
                FirstDayOfWeek.Sunday => System.DayOfWeek.Sunday,
                _ => System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek,
            };
            var start = first.AddDays(-(((int)first.DayOfWeek - (int)firstDay + 7) % 7));
            bool Shown(DateTime d) => WeekendDisplayStyle != WeekendDisplayStyleEnum.Hidden || (d.DayOfWeek != System.DayOfWeek.Saturday && d.DayOfWeek != System.DayOfWeek.Sunday);
            var headers = Enumerable.Range(0, 7).Select(i => start.AddDays(i)).Where(Shown).Select(d => d.ToString("ddd")).ToArray();
            var rows = new List<(DateTime, string)[]>();
            for (var week = start; week <= first.AddMonths(1).AddDays(-1); week = week.AddDays(7))
                rows.Add(Enumerable.Range(0, 7).Select(i => week.AddDays(i)).Where(Shown)
                    .Select(d => (d, string.Join(Environment.NewLine, new[] { d.Day.ToString() }.Concat(AppointmentsIn(d, d.AddDays(1)).Select(Line))))).ToArray());
            Fill(_days, headers, rows);
            if (_days.CurrentCell?.Tag is DateTime current && current == ActiveDate.Date) return;
            var active = _days.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).FirstOrDefault(c => Equals(c.Tag, ActiveDate.Date));
            if (active != null) _days.CurrentCell = active;
        }

        public IUIElementDrawFilter DrawFilter { get; set; }
        public TipStyleActivity TipStyleActivity { get; set; }
        public WeekendDisplayStyleEnum WeekendDisplayStyle { get; set; }

        /// <summary>
        /// None of these events is raised in this view except BeforeActivitiesDeleted, which the
        /// Delete key handler raises; no dragging, editing, more-activity indicator or element
        /// hover is offered by the grid.
        /// </summary>
        public event ActivitiesDragCompleteEventHandler ActivitiesDragComplete;
        public event BeforeActivitiesDeletedEventHandler BeforeActivitiesDeleted;
        public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
        public event MoreActivityIndicatorClickedEventHandler MoreActivityIndicatorClicked;
        public event UIElementEventHandler MouseEnterElement;

        /// <summary>The day shown under the point, or null.</summary>
        public Day GetDayFromPoint(Point point)
        {
            var hit = _days.HitTest(point.X, point.Y);
            return hit.RowIndex >= 0 && hit.ColumnIndex >= 0 && _days[hit.ColumnIndex, hit.RowIndex].Tag is DateTime date ? new Day(date, CalendarInfo) : null;
        }
    }

    /// <summary>A MonthCalendar showing the visible months; days with appointments are bold, picking a day makes it active.</summary>
    public class UltraMonthViewMulti : UltraScheduleControlBase
    {
        private readonly List<VisibleMonth> _visibleMonths = new List<VisibleMonth>();

        private readonly MonthCalendar _calendar = new MonthCalendar { MaxSelectionCount = 1 };

        public UltraMonthViewMulti()
        {
            EnsureVisible(new Month(DateTime.Today.Year, DateTime.Today.Month));
            _calendar.DateSelected += (s, e) => { if (!Syncing) Select(e.Start.Date, e.Start.Date.AddDays(1)); };
            _calendar.DateChanged += (s, e) =>
            {
                // The user scrolled: the first month shown becomes the first visible one (BeforeMonthScroll may refuse it).
                var shown = _calendar.GetDisplayRange(true).Start;
                if (!Syncing) EnsureVisible(new Month(shown.Year, shown.Month, CalendarInfo));
            };
            Show(_calendar);
        }

        private protected override void ShowCalendar()
        {
            var dimensions = new Size(Math.Max(1, _monthDimensions.Width), Math.Max(1, _monthDimensions.Height));
            if (_calendar.CalendarDimensions != dimensions) _calendar.CalendarDimensions = dimensions;
            var first = new DateTime(_visibleMonths[0].Month.Year.YearNumber, _visibleMonths[0].Month.MonthNumber, 1);
            var shown = _calendar.GetDisplayRange(true).Start;
            if (shown.Year != first.Year || shown.Month != first.Month) _calendar.SetDate(ActiveDate >= first && ActiveDate < first.AddMonths(_visibleMonths.Count) ? ActiveDate : first);
            var bolded = CalendarInfo?.Appointments.Select(a => a.StartDateTime.Date).Distinct().OrderBy(d => d).ToArray() ?? new DateTime[0];
            if (!_calendar.BoldedDates.SequenceEqual(bolded)) _calendar.BoldedDates = bolded;
        }

        public bool AllowWeekSelection { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool PlaceHoldersVisible { get; set; }
        public ResizeMode ResizeMode { get; set; }
        public bool UseAlternateMonthAppearances { get; set; }
        public bool WeekNumbersVisible { get; set; }
        public Infragistics.Win.UltraWinSchedule.MonthViewMulti.VisibleMonths VisibleMonths => new Infragistics.Win.UltraWinSchedule.MonthViewMulti.VisibleMonths(_visibleMonths);

        /// <summary>Rows by columns of months shown; the visible months follow the first one.</summary>
        public Size MonthDimensions
        {
            get => _monthDimensions;
            set
            {
                _monthDimensions = value;
                if (_visibleMonths.Count > 0) EnsureVisible(_visibleMonths[0].Month);
            }
        }
        private Size _monthDimensions = new Size(1, 1);

        public event BeforeMonthScrollEventHandler BeforeMonthScroll;

        /// <summary>Scrolls so the month is the first shown (BeforeMonthScroll may cancel it).</summary>
        public void EnsureVisible(Month month)
        {
            if (_visibleMonths.Any(v => v.Month == month)) return;
            if (_visibleMonths.Count > 0)
            {
                var args = new BeforeMonthScrollEventArgs(month);
                BeforeMonthScroll?.Invoke(this, args);
                if (args.Cancel) return;
            }
            _visibleMonths.Clear();
            int count = Math.Max(1, _monthDimensions.Width * _monthDimensions.Height);
            var first = new DateTime(month.Year.YearNumber, month.MonthNumber, 1);
            for (int i = 0; i < count; i++)
            {
                var d = first.AddMonths(i);
                _visibleMonths.Add(new VisibleMonth(new Month(d.Year, d.Month)));
            }
        }

        /// <summary>The day shown under the point, or null.</summary>
        public Day GetDayFromPoint(Point point)
        {
            var hit = _calendar.HitTest(point);
            return hit.HitArea == MonthCalendar.HitArea.Date ? new Day(hit.Time.Date, CalendarInfo) : null;
        }
    }

    /// <summary>A date editor with a drop-down calendar, a DateTimePicker (unticked: no date); the value is a DateTime or null.</summary>
    public class UltraCalendarCombo : UltraScheduleControlBase, ISupportInitialize
    {
        private object _value;
        private readonly DateTimePicker _picker = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false };

        public UltraCalendarCombo()
        {
            _picker.ValueChanged += (s, e) => { if (!Syncing) Value = _picker.Checked ? _picker.Value.Date : (object)null; };
            Show(_picker);
        }

        public Appearance Appearance { get; set; } = new Appearance();
        public List<Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton> DateButtons { get; } = new List<Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton>();
        public bool FlatMode { get; set; }
        public int NonAutoSizeHeight { get; set; }

        /// <summary>
        /// BeforePerformAction is never raised, and DateButtons are never shown, because the
        /// DateTimePicker supplies its own drop-down calendar.
        /// </summary>
        public event BeforeCalendarComboPerformActionEventHandler BeforePerformAction;
        public event EventHandler ValueChanged;

        public object Value
        {
            get => _value;
            set
            {
                if (value is DBNull) value = null;
                if (Equals(_value, value)) return;
                _value = value;
                Text = value is DateTime d ? d.ToShortDateString() : string.Empty;
                Syncing = true;
                try
                {
                    if (value is DateTime date && date >= DateTimePicker.MinimumDateTime && date <= DateTimePicker.MaximumDateTime) _picker.Value = date;
                    _picker.Checked = value is DateTime;
                }
                finally { Syncing = false; }
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both methods are empty, so property values set between them take effect at once rather
        /// than being deferred until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class Appointment
    {
        public Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
        }

        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public bool AllDayEvent { get; set; }
        public string Subject { get; set; }
        public Color BarColor { get; set; }
        public object Tag { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>
        /// The Day is made without a calendar info, so its Month.Appointments is always empty even
        /// when the appointment belongs to a calendar.
        /// </summary>
        public Day Day => new Day(StartDateTime.Date);
    }

    public class AppointmentsCollection : List<Appointment>
    {
    }

    public class AppointmentsSubset
    {
        internal AppointmentsSubset(Appointment[] all) { All = all; }
        public Appointment[] All { get; }
    }

    public class SelectedAppointmentsCollection : List<Appointment>
    {
    }

    public class Day
    {
        private readonly UltraCalendarInfo _info;

        internal Day(DateTime date, UltraCalendarInfo info = null) { Date = date; _info = info; }
        public DateTime Date { get; }
        public Month Month => new Month(Date.Year, Date.Month, _info);
        public override bool Equals(object obj) => obj is Day d && d.Date == Date;
        public override int GetHashCode() => Date.GetHashCode();
    }

    public class DayLook
    {
        public Appearance Appearance { get; private set; } = new Appearance();
        public void ResetAppearance() => Appearance = new Appearance();
    }

    public class Year
    {
        internal Year(int yearNumber) { YearNumber = yearNumber; }
        public int YearNumber { get; }
    }

    public class Month
    {
        private readonly UltraCalendarInfo _info;

        internal Month(int year, int month, UltraCalendarInfo info = null)
        {
            Year = new Year(year);
            MonthNumber = month;
            _info = info;
        }

        /// <summary>The calendar's appointments that start in this month.</summary>
        public AppointmentsSubset Appointments => new AppointmentsSubset(
            _info?.Appointments.Where(a => a.StartDateTime.Year == Year.YearNumber && a.StartDateTime.Month == MonthNumber).ToArray() ?? new Appointment[0]);

        public Year Year { get; }
        public int MonthNumber { get; }
        public int DaysInMonth => DateTime.DaysInMonth(Year.YearNumber, MonthNumber);

        public static bool operator ==(Month a, Month b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Month a, Month b) => !(a == b);
        public override bool Equals(object obj) => obj is Month m && m.Year.YearNumber == Year.YearNumber && m.MonthNumber == MonthNumber;
        public override int GetHashCode() => Year.YearNumber * 12 + MonthNumber;
    }

    public class VisibleMonth
    {
        internal VisibleMonth(Month month) { Month = month; }
        public Month Month { get; }
    }

    public class TimeSlot
    {
        public DateTime StartTime { get; set; }
    }

    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }

    public class CancelableAppointmentEventArgs : CancelEventArgs
    {
        public CancelableAppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }

    public class CancelableAppointmentsEventArgs : CancelEventArgs
    {
        public CancelableAppointmentsEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; }
    }

    public class ActivitiesDragCompleteEventArgs : EventArgs
    {
        public ActivitiesDragCompleteEventArgs(bool canceled) { Canceled = canceled; }
        public bool Canceled { get; }
    }
    public delegate void ActivitiesDragCompleteEventHandler(object sender, ActivitiesDragCompleteEventArgs e);

    public class AfterActiveDayChangedEventArgs : EventArgs
    {
        public AfterActiveDayChangedEventArgs(Day day) { Day = day; }
        public Day Day { get; }
    }
    public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);

    public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);

    public class AfterAppointmentsMovedEventArgs : EventArgs
    {
        public AfterAppointmentsMovedEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; }
    }
    public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);

    public class BeforeActivitiesDeletedEventArgs : CancelEventArgs
    {
        public bool DisplayPromptMsg { get; set; } = true;
    }
    public delegate void BeforeActivitiesDeletedEventHandler(object sender, BeforeActivitiesDeletedEventArgs e);

    public class BeforeAppointmentEditEventArgs : CancelEventArgs { }
    public delegate void BeforeAppointmentEditEventHandler(object sender, BeforeAppointmentEditEventArgs e);

    public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);

    public class BeforeAppointmentResizedEventArgs : CancelEventArgs
    {
        public BeforeAppointmentResizedEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);

    public class BeforeAppointmentsDeletedEventArgs : CancelEventArgs
    {
        public bool DisplayPromptMsg { get; set; }
        public BeforeAppointmentsDeletedEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; }
    }
    public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);

    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);

    public class BeforeCalendarComboPerformActionEventArgs : CancelEventArgs
    {
        public BeforeCalendarComboPerformActionEventArgs(Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboAction action) { Action = action; }
        public Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboAction Action { get; }
    }
    public delegate void BeforeCalendarComboPerformActionEventHandler(object sender, BeforeCalendarComboPerformActionEventArgs e);

    public class BeforeMonthScrollEventArgs : CancelEventArgs
    {
        public BeforeMonthScrollEventArgs(Month newFirstMonth) { NewFirstMonth = newFirstMonth; }
        public Month NewFirstMonth { get; }
    }
    public delegate void BeforeMonthScrollEventHandler(object sender, BeforeMonthScrollEventArgs e);

    public class MoreActivityIndicatorClickedEventArgs : EventArgs
    {
        public MoreActivityIndicatorClickedEventArgs(Day day) { Day = day; }
        public Day Day { get; }
    }
    public delegate void MoreActivityIndicatorClickedEventHandler(object sender, MoreActivityIndicatorClickedEventArgs e);
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public enum CalendarComboAction { SelectDate }

    public class DateButton
    {
    }
}

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
    /// <summary>The months a multi-month view shows, first to last.</summary>
    public class VisibleMonths : IEnumerable<VisibleMonth>
    {
        private readonly List<VisibleMonth> _items;

        internal VisibleMonths(List<VisibleMonth> items) { _items = items; }

        public int Count => _items.Count;
        public VisibleMonth this[int index] => _items[index];
        public IEnumerator<VisibleMonth> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
    /// <summary>Element that draws one appointment in the single month view.</summary>
    public class AppointmentUIElement : Infragistics.Win.UIElement
    {
    }

    public class SingleDayAppointmentUIElement : AppointmentUIElement
    {
    }
}
