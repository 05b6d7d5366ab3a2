using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Tells the user how many warehouse transactions wait for his confirmation (status WFC).
    /// Checked at start-up and after the warehouse screens save; one at a time.
    /// </summary>
    public class WarehouseTransactionNotification : Notification
    {
        private readonly int _count;

        private WarehouseTransactionNotification(int count)
        {
            _count = count;
        }

        public override string Text => string.Format(Strings.warnNotConfirmedWhTransactions ?? "{0}", _count);

        public override NotificationImportance Importance => NotificationImportance.High;

        /// <summary>Opens the warehouse, where the transactions are confirmed.</summary>
        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.WarehouseFRM);
        }

        /// <summary>
        /// Counts the current user's transactions waiting for confirmation; shows the notice when
        /// there are any and drops an old one when there are none.
        /// </summary>
        public static void CheckWFCTransactions()
        {
            var user = AppSession.Instance.CurrentUser;
            if (user == null || user.IsNew)
            {
                return;
            }

            int count = WarehouseDO.Instance.GetCountOfWfcTransactions(user.Values);
            if (count > 0)
            {
                NotificationManager.Instance.AddNotification(new WarehouseTransactionNotification(count));
            }
            else
            {
                NotificationManager.Instance.RemoveNotifications(typeof(WarehouseTransactionNotification));
            }
        }
    }
}
