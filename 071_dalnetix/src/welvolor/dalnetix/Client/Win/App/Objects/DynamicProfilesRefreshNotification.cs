using System;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Stays in the notification list while the session recalculates the dynamic profiles
    /// (AppSession.DynamicProfilesRecalculateStarted / ...Finished); one at a time.
    /// </summary>
    public class DynamicProfilesRefreshNotification : Notification
    {
        public override string Text => "Dynamic profiles are being recalculated...";

        public static void OnRefreshStartedEvent(object sender, EventArgs e)
        {
            NotificationManager.Instance.AddNotification(new DynamicProfilesRefreshNotification());
        }

        public static void OnRefreshEndedEvent(object sender, EventArgs e)
        {
            NotificationManager.Instance.RemoveNotifications(typeof(DynamicProfilesRefreshNotification));
        }
    }
}
