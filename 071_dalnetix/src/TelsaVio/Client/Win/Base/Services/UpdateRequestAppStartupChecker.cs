using System.Linq;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// At startup, looks for the data owner's update requests that the back office sent back
    /// asking for more information, and lists how many there are as a notice.
    /// </summary>
    public class UpdateRequestAppStartupChecker
    {
        public static UpdateRequestAppStartupChecker Instance { get; } = new UpdateRequestAppStartupChecker();

        private UpdateRequestAppStartupChecker()
        {
        }

        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            int waiting = UpdateRequestManagerBO.getListForOwner(AppSession.Instance.DataOwnerUser.Values)
                .OfType<UpdateRequestBO>()
                .Count(request => request.Values.Status == UpdateRequestVO.UpdateRequestStatus.NeedMoreInfo);
            if (waiting == 0)
            {
                NotificationManager.Instance.RemoveNotifications(typeof(UpdateRequestsNotification));
                return;
            }

            string text = SharedStringsHelper.Text("UR_NeedMoreInfoNotification", "Update requests need more information") + " (" + waiting + ")";
            NotificationManager.Instance.AddNotification(new UpdateRequestsNotification(text));
        }
    }
}
