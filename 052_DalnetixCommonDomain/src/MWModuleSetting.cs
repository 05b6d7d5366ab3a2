/*
 * Exposes a module's "ui-settings" flags as typed booleans on top of ModuleSetting's XML storage,
 * under its own SettingsKey. Each Show* property reads root/ui-settings/<key> through
 * GetValueFromSet. A missing entry reads as false, and any other text goes to bool.Parse. For
 * example, <settings><ui-settings><show-orders>true</show-orders></ui-settings></settings> gives
 * ShowOrders true.
 */
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    public class MwModuleSetting : ModuleSetting
    {

        public const string UiSettings = "ui-settings";
        public const string ShowMyActivityKey = "show-my-activity";
        public const string ShowOrdersKey = "show-orders";
        public const string ShowTransactionsKey = "show-transactions";
        public const string ShowDirectSalesKey = "show-directsales";
        public const string VisibleOrderStates = "visible-order-states";
        public const string OrderState = "order-state";

        public override string SettingsKey
        {
            get { return "MOBILE_MYWORK_SETTINGS"; }
        }

        /// <summary>
        /// The implicit base() call first installs an empty &lt;settings/&gt; document, and that
        /// document is then replaced by ms's XDocument reference, so both objects read and edit the
        /// same XML.
        /// </summary>
        public MwModuleSetting(ModuleSetting ms)
        {
            this.Data = ms.Data;
        }

        public bool ShowMyActivity
        {
            get
            {
                var sShowPersonal = GetValueFromSet(UiSettings, ShowMyActivityKey);
                // bool.Parse accepts only "true" or "false" (any case, with surrounding
                // whitespace) and throws FormatException on any other text.
                return sShowPersonal != null && bool.Parse(sShowPersonal);

            }
        }

        public bool ShowOrders
        {
            get
            {
                var sShowOrders = GetValueFromSet(UiSettings, ShowOrdersKey);
                return sShowOrders != null && bool.Parse(sShowOrders);

            }
        }

        public bool ShowTransactions
        {
            get
            {
                var sShowTransactions = GetValueFromSet(UiSettings, ShowTransactionsKey);
                return sShowTransactions != null && bool.Parse(sShowTransactions);
            }
        }

        public bool ShowDirectSales
        {
            get
            {
                var sShowDirectSales = GetValueFromSet(UiSettings, ShowDirectSalesKey);
                return sShowDirectSales != null && bool.Parse(sShowDirectSales);
            }
        }
    }
  
   
}
