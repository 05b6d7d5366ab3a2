/*
 * Sends the transfer order's vouchers to the sicomeps confirm REST endpoint, with _confirm passed
 * through as the query's Confirm flag. Items without a voucher are left out, and if none remain
 * the action finishes without calling the service. Each item whose voucher comes back with an
 * empty value gets today's date as its VoucherDate. The user is then always shown the reply and
 * asked whether to continue: Yes completes the action and No fails it.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.TOrder.Service.StateMachine;
using Welvolor.Dalnetix.Common;
using Dalnetix.Core;
using dalnetix.Client.Win.SharedStrings.Resources;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WebClient.Mobile.Queries.Order;
using Welvolor.StateMachine;

namespace welvolor.dalnetix.Client.Win.App.Controls.TransferOrder
{
    public class SicomepsConfirmAction : TOAction
    {
        private readonly bool _confirm;

        public SicomepsConfirmAction(bool confirm)
        {
            _confirm = confirm;
        }
        protected override async Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            var q = new SicomepsConfirmQuery
            {
                Confirm = _confirm,
                Vouchers = context.TO.Items.Where(i => !string.IsNullOrEmpty(i.Voucher)).Select(x => new SicomepsConfirmQuery.Voucher
                {
                    Amount = (int)x.Amount,
                    ProductCode = x.Product.Ean[^7..],
                    VoucherCode = x.Voucher,
                }).ToList()
            };

            if (q.Vouchers.Count == 0)
            {
                return Done();
            }

            MobileProxy proxy;
            try
            {
                proxy = await MobileProxy.Create(ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Unable to create mobile proxy");
                return Fail(e.Message);
            }
            var result = await proxy
                .CallRestServiceAsync<List<KeyValuePair<string, string>>>(
                    "fedicom/sicomeps/confirm",
                    q,
                    ct).ConfigureAwait(false);
            // A null reply is handled as an empty list, so no VoucherDate is set.
            foreach (var verifyResult in result ?? new List<KeyValuePair<string, string>>())
            {
                var item = context.TO.Items.FirstOrDefault(i => i.Voucher == verifyResult.Key);
                if (string.IsNullOrEmpty(verifyResult.Value))
                {
                    item.VoucherDate = DateTime.Today.ToUtcDate();
                }
            }
            // If the reply is null or empty, the user sees the fixed no-response text. Otherwise
            // it shows one "key: value" line per pair, so [("A1",""),("B2","expired")] gives "A1:
            // " and "B2: expired".
            var message = result is not { Count: > 0 } ? Strings.NoVoucherConfirmResponse : string.Join(Environment.NewLine, result.Select(r => r.Key + ": " + r.Value));
            return HandleWarning(message);
        }

        /// <summary>
        /// Adds a blank line and the continue prompt under the message, using the transfer orders
        /// caption as the title.
        /// </summary>
        private static IActionResult HandleWarning(string message)
        {
            var res = AppMessageBox.Show(message + Environment.NewLine + Environment.NewLine + Strings.DoYouWantContinue,
                Strings.mnuTransferOrders, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            return res == MessageBoxResult.Yes ? Done() : Fail();
        }

        private static readonly ILogger Log = Serilog.Log.ForContext<SicomepsConfirmAction>();
    }
}
