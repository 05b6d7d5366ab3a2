using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells that activities wait for the user to move them on in their state flow; one at a time.
    /// Clicking it removes it and opens the planner, which lists the activities by state.
    /// </summary>
    public class ActivityStatesNotification : Notification
    {
        private readonly string _text;

        public ActivityStatesNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
        }
    }
}
