// Stand-in for Infragistics.Win.UltraWinSchedule (Infragistics Windows Forms scheduling): the
// calendar info component holding appointments, the look component, and the day, month and
// calendar-combo views with their events. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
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
        public string StyleSetName { get; set; }
        public UltraCalendarInfo CalendarInfo { get; set; }
        public UltraCalendarLook CalendarLook { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
    }

    public class UltraDayView : UltraScheduleControlBase
    {
        public TimeSlotInterval TimeSlotInterval { get; set; }
        public TimeSlotRange SelectedTimeSlotRange { get; } = new TimeSlotRange();

        public event AfterAppointmentResizedEventHandler AfterAppointmentResized;
        public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved;
        public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited;
        public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized;
        public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted;
        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;

        /// <summary>The time slot under the point; the stand-in lays out no slots.</summary>
        public TimeSlot GetTimeSlotFromPoint(Point point) => null;

        /// <summary>Deleting asks BeforeAppointmentsDeleted first, then removes the selected appointments.</summary>
        public void PerformAction(UltraDayViewAction action)
        {
            if (action != UltraDayViewAction.DeleteSelectedAppointments || CalendarInfo == null) return;
            var selected = CalendarInfo.SelectedAppointments.ToArray();
            if (selected.Length == 0) return;
            var args = new BeforeAppointmentsDeletedEventArgs(selected);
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

    public class UltraMonthViewSingle : UltraScheduleControlBase
    {
        public IUIElementDrawFilter DrawFilter { get; set; }
        public TipStyleActivity TipStyleActivity { get; set; }
        public WeekendDisplayStyleEnum WeekendDisplayStyle { get; set; }

        public event ActivitiesDragCompleteEventHandler ActivitiesDragComplete;
        public event BeforeActivitiesDeletedEventHandler BeforeActivitiesDeleted;
        public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
        public event MoreActivityIndicatorClickedEventHandler MoreActivityIndicatorClicked;
        public event UIElementEventHandler MouseEnterElement;

        /// <summary>The day under the point; the stand-in lays out no days.</summary>
        public Day GetDayFromPoint(Point point) => null;
    }

    public class UltraMonthViewMulti : UltraScheduleControlBase
    {
        private readonly List<VisibleMonth> _visibleMonths = new List<VisibleMonth>();

        public UltraMonthViewMulti() { EnsureVisible(new Month(DateTime.Today.Year, DateTime.Today.Month)); }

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

        /// <summary>The day under the point; the stand-in lays out no days.</summary>
        public Day GetDayFromPoint(Point point) => null;
    }

    /// <summary>A date editor with a drop-down calendar; the value is a DateTime or null.</summary>
    public class UltraCalendarCombo : UltraScheduleControlBase, ISupportInitialize
    {
        private object _value;

        public Appearance Appearance { get; set; } = new Appearance();
        public List<Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton> DateButtons { get; } = new List<Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton>();
        public bool FlatMode { get; set; }
        public int NonAutoSizeHeight { get; set; }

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
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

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
