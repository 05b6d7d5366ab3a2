using System;
using System.Globalization;
using System.Reactive.Concurrency;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// Greeting/subtitle/user info of the home page header. The greeting is time based
    /// ("Good morning" from 5h until 12h, "Good afternoon" until 18h, then "Good evening" until
    /// the next morning) and the subtitle shows the day, week number and name day, so the
    /// viewmodel re-evaluates them on a scheduler tick aligned with those boundaries.
    /// </summary>
    public sealed class HomeHeaderViewModel : ReactiveObject, IDisposable
    {
        private readonly HomeUser _user;
        private readonly IScheduler _scheduler;
        private IDisposable _timer;
        private string _greeting;
        private string _subtitle;
        private bool _disposed;

        public HomeHeaderViewModel(HomeUser user, IScheduler scheduler)
        {
            _user = user;
            _scheduler = scheduler;
            Refresh();
        }

        public string Greeting
        {
            get => _greeting;
            private set => this.RaiseAndSetIfChanged(ref _greeting, value);
        }

        public string Subtitle
        {
            get => _subtitle;
            private set => this.RaiseAndSetIfChanged(ref _subtitle, value);
        }

        public string UserName
        {
            get
            {
                if (_user.ImpersonatedName != null)
                    return string.Format(CultureInfo.CurrentCulture, Win.SharedStrings.Resources.Strings.msgUserNameOnHP, _user.PrintName, _user.ImpersonatedName);
                return _user.PrintName;
            }
        }

        public string OrgUnits => _user.OrgUnits;

        public bool IsTestServer => _user.IsTestServer;

        private DateTime Now => _scheduler.Now.LocalDateTime;

        public void Refresh()
        {
            // A tick that fires after Dispose must not reschedule, otherwise the chain would
            // outlive the viewmodel.
            if (_disposed)
                return;
            var now = Now;
            // The greeting name falls back to the print name when no greeting name is set.
            Greeting = string.Format(CultureInfo.CurrentCulture, GreetingTemplate(now.Hour), _user.GreetingName ?? _user.PrintName);
            Subtitle = BuildSubtitle(now, _user.Territory);

            // Only one pending tick is kept: the previous one is dropped before rescheduling, so a
            // manual Refresh never leaves two timers chaining.
            _timer?.Dispose();
            // The delay is always positive because NextBoundary returns a time strictly after now;
            // e.g. at 11:59:30 it fires after 30 seconds, at 12:00.
            _timer = _scheduler.Schedule(NextBoundary(now) - now, Refresh);
        }

        private static string GreetingTemplate(int hour)
        {
            // Hours 0 to 4 count as evening, so the evening greeting runs from 18h through to 5h
            // the next morning.
            if (hour < 5 || hour >= 18)
                return Win.SharedStrings.Resources.Strings.HomePage_GreetingEvening;
            if (hour < 12)
                return Win.SharedStrings.Resources.Strings.HomePage_GreetingMorning;
            return Win.SharedStrings.Resources.Strings.HomePage_GreetingAfternoon;
        }

        private static string BuildSubtitle(DateTime now, string territory)
        {
            var subtitle = FormatDay(now) + ", " + string.Format(CultureInfo.CurrentCulture, Win.SharedStrings.Resources.Strings.HomePage_Week, ISOWeek.GetWeekOfYear(now));
            var nameDay = NameDays.Get(territory, now);
            if (nameDay == null)
                return subtitle;
            return subtitle + ", " + string.Format(CultureInfo.CurrentCulture, Win.SharedStrings.Resources.Strings.HomePage_NameDay, nameDay);
        }

        /// <summary>
        /// The full day name capitalized plus the month/day in the current locale.
        /// </summary>
        public static string FormatDay(DateTime day)
        {
            var culture = CultureInfo.CurrentCulture;
            var dayName = culture.DateTimeFormat.GetDayName(day.DayOfWeek);
            // Only the first character is upper-cased with the current culture; an empty day name
            // would throw here.
            dayName = char.ToUpper(dayName[0], culture) + dayName.Substring(1);
            return dayName + ", " + day.ToString(culture.DateTimeFormat.MonthDayPattern, culture);
        }

        /// <summary>
        /// Midnight/05h/12h/18h in local time - the greeting and subtitle only change there, so
        /// one scheduled tick per boundary (4/day) is enough.
        /// </summary>
        public static DateTime NextBoundary(DateTime now)
        {
            // BoundaryHours must stay ascending, since the first boundary after now is taken.
            foreach (var hour in BoundaryHours)
            {
                var boundary = now.Date.AddHours(hour);
                if (boundary > now)
                    return boundary;
            }
            // After 18h no boundary of the day is later, so the next tick is midnight, which also
            // refreshes the date and week number.
            return now.Date.AddDays(1);
        }

        private static readonly int[] BoundaryHours = { 0, 5, 12, 18 };

        public void Dispose()
        {
            _disposed = true;
            _timer?.Dispose();
        }
    }
}
