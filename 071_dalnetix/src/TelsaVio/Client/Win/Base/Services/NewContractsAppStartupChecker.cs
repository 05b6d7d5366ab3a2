using System.Collections.Generic;
using System.Linq;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// At startup, when the system shows new-contract notices, counts the contracts that wait for
    /// the data owner's reaction (or came back to them), per contract state, and lists the counts
    /// as one notice. Users without update rights on contracts get no counts and no notice.
    /// </summary>
    public static class NewContractsAppStartupChecker
    {
        public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            if (!AppSession.Instance.SystemInfo.Values.ShowNewContractsNotification)
            {
                return;
            }

            Dictionary<string, int> counts = ContractBO.getNotificationCountsForUser(AppSession.Instance.DataOwnerUser);
            var waiting = counts.Where(c => c.Value > 0).ToList();
            if (waiting.Count == 0)
            {
                return;
            }

            // e.g. "Contracts waiting for you: Submitted 3, Returned 1"
            string stateCount = SharedStringsHelper.Text("msgNewContractNotificationStateCount", "{0} {1}");
            string text = SharedStringsHelper.Text("msgNewContractNotificationStart", "Contracts waiting for you:") + " "
                + string.Join(", ", waiting.Select(c => string.Format(stateCount, StateName(c.Key), c.Value)));
            NotificationManager.Instance.AddNotification(new NewContractsNotification(text));
        }

        /// <summary>The state's display name; the key itself for a state the list does not hold.</summary>
        private static string StateName(string stateKey)
        {
            return CoStateTypeSL.Instance.getItemByKey(stateKey)?.DisplayName ?? stateKey;
        }
    }
}
