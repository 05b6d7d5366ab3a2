using System;
using System.Collections.Generic;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// At startup, counts the new activity update requests addressed to the data owner (the ones
    /// the planner lets them accept or reject) and lists the count as a notice.
    /// </summary>
    public class ActivityUpdateRequestChecker
    {
        public static ActivityUpdateRequestChecker Instance { get; } = new ActivityUpdateRequestChecker();

        private ActivityUpdateRequestChecker()
        {
        }

        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            UpdateRequestTypeVO activityRequests = UpdateRequestTypeSL.GetActivityUpdateRequest();
            if (activityRequests == null)
            {
                // no activity update requests are configured
                return;
            }

            // No date bound: every request still waiting counts.
            int count = UpdateRequestBO.findAllForDateStatusesAndUser(
                new List<UpdateRequestVO.UpdateRequestStatus> { UpdateRequestVO.UpdateRequestStatus.New },
                DateTime.MinValue, AppSession.Instance.DataOwnerUser.Values,
                new List<UpdateRequestTypeVO> { activityRequests }, true).Count;
            if (count == 0)
            {
                NotificationManager.Instance.RemoveNotifications(typeof(ActivityUpdateRequestsNotification));
                return;
            }

            string text = SharedStringsHelper.Text("UR_ActivityUpdateRequests", "Activity update requests") + " (" + count + ")";
            NotificationManager.Instance.AddNotification(new ActivityUpdateRequestsNotification(text));
        }
    }
}
