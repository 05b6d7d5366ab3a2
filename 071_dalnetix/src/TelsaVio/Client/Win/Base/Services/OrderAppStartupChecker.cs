using System;
using System.Linq;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Counts the data owner's transfer orders still open (state OPEN) and lists the count as one
    /// notice that opens the transfer order list; with none open, an old notice is dropped. Users
    /// without the right to view transfer orders get no count.
    /// </summary>
    public static class OrderAppStartupChecker
    {
        public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            if (!AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.View))
            {
                return;
            }

            TOtemplateInstanceStateTypeVO open = TOtemplateInstanceStateTypeSL.Instance.getItemByKey(TOtemplateInstanceStateTypeVO.StateType.OPEN.ToString());
            if (open == null)
            {
                return;
            }

            Guid ownerId = AppSession.Instance.DataOwnerUser.Values.Id;
            int count = TOtemplateInstanceBO.ListForState(open.Id).Count(o => o.Owner != null && o.Owner.Id == ownerId);
            if (count > 0)
            {
                string text = SharedStringsHelper.Text("msgOpenTransferOrders", "Open transfer orders") + " (" + count + ")";
                NotificationManager.Instance.AddNotification(new OrderNotification(text));
            }
            else
            {
                NotificationManager.Instance.RemoveNotifications(typeof(OrderNotification));
            }
        }
    }
}
