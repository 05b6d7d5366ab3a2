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
    public enum FirstDayOfWeek { Default, Monday, Saturday, Sunday, SystemDefault }
    public enum ResizeMode { Default, TogglesMonthDimensions }
    public enum TimeSlotInterval { Default, FifteenMinutes, FiveMinutes, FourMinutes, OneMinute, SixMinutes, SixtyMinutes, TenMinutes, ThirtyMinutes, ThreeMinutes, TwelveMinutes, TwentyMinutes, TwoMinutes }
    public enum TipStyleActivity { Default }

    public class UltraCalendarInfo : Component
    {
        public UltraCalendarInfo() { }
        public UltraCalendarInfo(IContainer container) { container?.Add(this); }
    }

    public class UltraCalendarLook : Component
    {
        public UltraCalendarLook() { }
        public UltraCalendarLook(IContainer container) { container?.Add(this); }
    }

    public abstract class UltraScheduleControlBase : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraDayView : UltraScheduleControlBase
    {
    }

    public class UltraMonthViewSingle : UltraScheduleControlBase
    {
    }

    public class UltraMonthViewMulti : UltraScheduleControlBase
    {
    }

    public class UltraCalendarCombo : UltraScheduleControlBase
    {
    }

    public class Appointment
    {
    }

    public class SelectedAppointmentsCollection
    {
    }

    public class Day
    {
    }

    public class DayLook
    {
    }

    public class Month
    {
    }

    public class VisibleMonth
    {
    }

    public class TimeSlot
    {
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
    }

    public class ActivitiesDragCompleteEventArgs : EventArgs { }
    public delegate void ActivitiesDragCompleteEventHandler(object sender, ActivitiesDragCompleteEventArgs e);

    public class AfterActiveDayChangedEventArgs : EventArgs { }
    public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);

    public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);

    public class AfterAppointmentsMovedEventArgs : EventArgs { }
    public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);

    public class BeforeActivitiesDeletedEventArgs : CancelEventArgs { }
    public delegate void BeforeActivitiesDeletedEventHandler(object sender, BeforeActivitiesDeletedEventArgs e);

    public class BeforeAppointmentEditEventArgs : CancelEventArgs { }
    public delegate void BeforeAppointmentEditEventHandler(object sender, BeforeAppointmentEditEventArgs e);

    public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);

    public class BeforeAppointmentResizedEventArgs : CancelEventArgs { }
    public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);

    public class BeforeAppointmentsDeletedEventArgs : CancelEventArgs { }
    public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);

    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);

    public class BeforeCalendarComboPerformActionEventArgs : CancelEventArgs { }
    public delegate void BeforeCalendarComboPerformActionEventHandler(object sender, BeforeCalendarComboPerformActionEventArgs e);

    public class BeforeMonthScrollEventArgs : CancelEventArgs { }
    public delegate void BeforeMonthScrollEventHandler(object sender, BeforeMonthScrollEventArgs e);

    public class MoreActivityIndicatorClickedEventArgs : EventArgs { }
    public delegate void MoreActivityIndicatorClickedEventHandler(object sender, MoreActivityIndicatorClickedEventArgs e);
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    public class DateButton
    {
    }
}

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
    public class VisibleMonths
    {
    }
}

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
    public class SingleDayAppointmentUIElement : Infragistics.Win.UIElement
    {
    }
}
