using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells that activity update requests wait for the user's decision; one at a time. Clicking it
    /// removes it and opens the planner, where the requests are decided.
    /// </summary>
    public class ActivityUpdateRequestsNotification : Notification
    {
        private readonly string _text;

        public ActivityUpdateRequestsNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override NotificationImportance Importance => NotificationImportance.High;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
        }
    }
}
