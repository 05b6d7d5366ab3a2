using System;
using System.Globalization;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// When the system notifies of new double visits, looks for the double visits the data owner
    /// took part in (as the second participant) that were reported since the last check, lists how
    /// many there are as a notice and moves the last check to now.
    /// </summary>
    public class DoubleVisitsAppStartupChecker
    {
        private const string LastCheckKey = "NOTIFICATION_NEWDOUBLEVISIT_LASTCHECK";

        public static DoubleVisitsAppStartupChecker Instance { get; } = new DoubleVisitsAppStartupChecker();

        private DoubleVisitsAppStartupChecker()
        {
        }

        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            var systemInfo = AppSession.Instance.SystemInfo.Values;
            if (!systemInfo.Notification_NewDoubleVisit)
            {
                return;
            }

            DateTime now = DateTime.Now;
            DateTime from = systemInfo.Notification_NewDoubleVisit_LastCheck;
            // The first check only records its time: visits from before it are not new.
            int count = from == DateTime.MinValue
                ? 0
                : ActivityBO.getListForRefBe2InTimeRangeWithCR(AppSession.Instance.DataOwnerUser.Values, from, now, true).Count;

            // The check time is stored first, so a failing notice does not report the same visits again.
            SystemInfoBO.updateValueForKey(LastCheckKey, now.ToString("s", CultureInfo.InvariantCulture));
            systemInfo.Notification_NewDoubleVisit_LastCheck = now;

            if (count > 0)
            {
                string text = SharedStringsHelper.Text("Notification_DoubleVisit", "New double visits") + " (" + count + ")";
                NotificationManager.Instance.AddNotification(new DoubleVisitsNotification(text));
            }
        }
    }
}
