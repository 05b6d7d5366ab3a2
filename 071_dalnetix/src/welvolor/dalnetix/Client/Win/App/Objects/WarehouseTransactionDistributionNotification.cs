using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// Warns that goods lie in the user's warehouse for too long without being distributed. Shown
    /// only where the warehouse module setting WarehouseTransactionDistributionNotification is on.
    /// </summary>
    public class WarehouseTransactionDistributionNotification : Notification
    {
        /// <summary>Days on stock from which the warehouse procedure reports the goods.</summary>
        public const int MinimalDaysOnStock = 30;

        public override string Text => $"Products have been on stock in your warehouse for more than {MinimalDaysOnStock} days.";

        public override NotificationImportance Importance => NotificationImportance.Normal;

        /// <summary>Opens the warehouse, where the goods are distributed.</summary>
        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.WarehouseFRM);
        }

        /// <summary>
        /// Asks the warehouse data whether goods of the user's warehouse exceed the days on stock;
        /// shows or drops the notice accordingly.
        /// </summary>
        public static void CheckDaysOnStock()
        {
            var user = AppSession.Instance.CurrentUser;
            if (user == null || user.IsNew
                || !AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().WarehouseTransactionDistributionNotification)
            {
                NotificationManager.Instance.RemoveNotifications(typeof(WarehouseTransactionDistributionNotification));
                return;
            }

            if (WarehouseDO.Instance.CheckDaysOnStock(user.Values, MinimalDaysOnStock))
            {
                NotificationManager.Instance.AddNotification(new WarehouseTransactionDistributionNotification());
            }
            else
            {
                NotificationManager.Instance.RemoveNotifications(typeof(WarehouseTransactionDistributionNotification));
            }
        }
    }
}
