using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells how many of the user's transfer orders are still open; one at a time. Clicking it
    /// removes it and opens the transfer order list.
    /// </summary>
    public class OrderNotification : Notification
    {
        private readonly string _text;

        public OrderNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderListFRM);
        }
    }
}
