using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells that new double visits with the user were reported; one at a time. Clicking it removes
    /// it and opens the planner, where the visits are.
    /// </summary>
    public class DoubleVisitsNotification : Notification
    {
        private readonly string _text;

        public DoubleVisitsNotification(string text)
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
