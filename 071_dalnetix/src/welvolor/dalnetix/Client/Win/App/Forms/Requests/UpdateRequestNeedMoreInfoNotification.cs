using System;
using System.Collections.Generic;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    /// <summary>
    /// Tells the user that some of their update requests wait for more information. Clicking it
    /// opens the list of update requests.
    /// </summary>
    public class UpdateRequestNeedMoreInfoNotification : Notification
    {
        private readonly int _count;

        public UpdateRequestNeedMoreInfoNotification(int count)
        {
            _count = count;
        }

        public override string Text => string.Format(
            LocalizationHelper.Instance.getResString(this, "msgUpdateRequestsNeedMoreInfo", "{0} update request(s) need more information."), _count);

        public override NotificationImportance Importance => NotificationImportance.High;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestsFRM);
        }

        /// <summary>
        /// Counts the data owner's update requests in the NeedMoreInfo state and shows one
        /// notification for them, replacing an earlier one; with none, the notification goes.
        /// </summary>
        public static void CheckNeedMoreInfoUR()
        {
            NotificationManager.Instance.RemoveNotifications(typeof(UpdateRequestNeedMoreInfoNotification));

            List<UpdateRequestVO> requests = UpdateRequestBO.findAllForDateStatusesAndUser(
                new List<UpdateRequestVO.UpdateRequestStatus> { UpdateRequestVO.UpdateRequestStatus.NeedMoreInfo },
                DateTime.MinValue, AppSession.Instance.DataOwnerUser.Values, null);

            if (requests != null && requests.Count > 0)
            {
                NotificationManager.Instance.AddNotification(new UpdateRequestNeedMoreInfoNotification(requests.Count));
            }
        }
    }
}
