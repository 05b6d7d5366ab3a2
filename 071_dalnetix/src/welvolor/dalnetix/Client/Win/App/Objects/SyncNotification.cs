using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Stays in the notification list while a synchronization runs, with its status text; one at a
    /// time. Clicking it brings up the synchronization window, which shows the running tasks
    /// without starting another run.
    /// </summary>
    public class SyncNotification : Notification
    {
        private readonly string _text;

        private SyncNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override void Action()
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM);
        }

        /// <summary>
        /// Shows the text as the synchronization notice (replacing the one listed); null or empty
        /// removes the notice when the synchronization is over.
        /// </summary>
        public static void Notify(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                NotificationManager.Instance.RemoveNotifications(typeof(SyncNotification));
                return;
            }

            NotificationManager.Instance.AddNotification(new SyncNotification(text));
        }
    }
}
