using System;
using System.Globalization;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// The monthly tachometer reading of the tracking system: when the system sets a warning day
    /// (TRACKING_SYSTEM_MONTHLY_WARNING, a day of the month) and the data owner, who may use the
    /// tracking system, has entered no reading for the current month by that day, a notice asks for
    /// it, once a day (the day of the last warning is kept in the owner's TRACK_SYS_LAST_WARN setting).
    /// </summary>
    public static class TrackingSystemChecker
    {
        public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            // No day, or one that is not a positive number, turns the warning off.
            if (!int.TryParse(AppSession.Instance.SystemInfo.Values.TrackingSystemMonthlyWarning, out int warningDay) || warningDay <= 0)
            {
                return;
            }

            if (!AppSession.Instance.IsUserInRole(SectionType.TrackingSystem, ActionType.ViewPanel))
            {
                return;
            }

            DateTime today = DateTime.Today;
            // A day beyond the month's end (31 in April) means its last day.
            if (today.Day < Math.Min(warningDay, DateTime.DaysInMonth(today.Year, today.Month)))
            {
                return;
            }

            UserVO owner = AppSession.Instance.DataOwnerUser.Values;
            TachometerVO lastReading = TachometerBO.FindLastForUser(owner);
            if (lastReading != null && lastReading.IsSameMonth(today))
            {
                NotificationManager.Instance.RemoveNotifications(typeof(TrackingSystemNotification));
                return;
            }

            var settings = new SettingBO();
            SettingVO lastWarning = settings.FindSetting(owner.Id, SettingVO.KeyEnum.TrackingSystemLastWarning);
            if (lastWarning != null
                && DateTime.TryParse(lastWarning.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime lastWarned)
                && lastWarned.Date == today)
            {
                return;
            }

            // The warning day is stored first, so a failing notice does not warn again the same day.
            settings.saveSettingUnique(new SettingVO
            {
                Key = SettingVO.KeyEnum.TrackingSystemLastWarning,
                OwnerId = owner.Id,
                Value = today.ToString("s", CultureInfo.InvariantCulture)
            }, AppSession.Instance.CurrentUser.Values.LoginName);

            string text = SharedStringsHelper.Text("msgTrackingSystemMonthlyWarning", "Enter the tachometer reading for this month");
            NotificationManager.Instance.AddNotification(new TrackingSystemNotification(text, lastReading));
        }
    }
}
