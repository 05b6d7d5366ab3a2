using System.Data;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// At startup, counts the activities whose state the data owner may shift now (the state rights
    /// the database grants them) and lists the count as a notice.
    /// </summary>
    public class ActivityStatesChecker
    {
        public static ActivityStatesChecker Instance { get; } = new ActivityStatesChecker();

        private ActivityStatesChecker()
        {
        }

        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            DataSet activities = ActivityBO.getActiveStateActiviesForUser(AppSession.Instance.DataOwnerUser.Values);
            int count = activities != null && activities.Tables.Count > 0 ? activities.Tables[0].Rows.Count : 0;
            if (count == 0)
            {
                NotificationManager.Instance.RemoveNotifications(typeof(ActivityStatesNotification));
                return;
            }

            string text = count == 1
                ? SharedStringsHelper.Text("ActivityStatesNotificationMessage", "An activity waits for your action")
                : string.Format(SharedStringsHelper.Text("ActivityStatesNotificationMessage_multi", "{0} activities wait for your action"), count);
            NotificationManager.Instance.AddNotification(new ActivityStatesNotification(text));
        }
    }
}
