using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells that some of the user's update requests were sent back for more information; one at a
    /// time. Clicking it removes it and opens the user's update requests.
    /// </summary>
    public class UpdateRequestsNotification : Notification
    {
        private readonly string _text;

        public UpdateRequestsNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override NotificationImportance Importance => NotificationImportance.High;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestsFRM,
                null, TelsaVio.Core.Objects.UpdateRequestManagerBO.getListForOwner(AppSession.Instance.DataOwnerUser.Values), false);
        }
    }
}
