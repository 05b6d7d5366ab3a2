/*
 * Compares a locally stored transfer order with the server's copy of the same order and lets the
 * user decide whether to continue when they differ. InnerExecuteAsync loads the local order,
 * fetches the server order through ServerProxy.Instance.Detail, and collects differences in state,
 * distributor order number and per-product amounts into one StringBuilder. Any difference, a
 * missing server order or an exception goes through HandleWarning, whose Yes/No answer becomes
 * Done() or Fail(). A missing local order ends with Done() before the server is contacted.
 */
using System.Text;
using Welvolor.StateMachine;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.StateMachine;
using Serilog;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public class CheckOnlineAction : TOAction
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CheckOnlineAction>();
        private readonly IManageOrderService _orderService = Locator.Get<IManageOrderService>("ManageOrderService");
        /// <summary>
        /// Runs synchronously and wraps each outcome in Task.FromResult; the cancellation token is
        /// not consulted.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            var id = context.TO.Id;

            try
            {
                var localOrder = _orderService.GetOrder(id, true, false);
                if (localOrder == null)
                    return Task.FromResult(Done());
                var serverOrder = ServerProxy.Instance.Detail(id);
                if (serverOrder == null)
                    return Task.FromResult(HandleWarning(Strings.OrderNotFoundAtServer));

                var errors = new StringBuilder();
                // State is compared by Id but printed by Name, so a differing Id yields a line
                // such as "State: ServerName -> LocalName".
                Compare(Strings.lblTOState, x => x.State.Id, x => x.State.Name);
                Compare(Strings.grpDistributorNumber, x => x.DistributorOrderNumber);
                AppendProductErrors(errors, serverOrder.Items, localOrder.Items);
                return Task.FromResult(errors.Length > 0
                    ? HandleWarning($"{Strings.OrderDiffersInTheseImportantFields}{Environment.NewLine}{errors}")
                    : Done());

                // Local function over the captured serverOrder, localOrder and errors. Two nulls
                // count as equal, and a null server value against a non-null local one counts as a
                // difference. Without msg, the compared value itself is printed.
                void Compare(string message, Func<TransferOrderDto, object> compare, Func<TransferOrderDto, object> msg = null)
                {
                    var serverValue = compare(serverOrder);
                    var localValue = compare(localOrder);
                    if ((serverValue == null && localValue == null) ||
                        (serverValue != null && serverValue.Equals(localValue)))
                        return;
                    msg ??= compare;
                    errors.AppendLine($"{message}: {msg(serverOrder)} -> {msg(localOrder)}");
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Unable to check order {Id} status online", id);
                return Task.FromResult(HandleWarning(Strings.UnableToCheckOrderStatusOnline));
            }
        }

        private void AppendProductErrors(StringBuilder errors, IList<TransferOrderItemDto> serverItems, IList<TransferOrderItemDto> localItems)
        {
            // Walks the union of products from both lists so an item present on only one side is
            // still reported.
            foreach (var product in serverItems.Select(x => x.Product).Union(localItems.Select(x => x.Product)))
            {
                var serverItem = serverItems.FirstOrDefault(x => x.Product == product);
                var localItem = localItems.FirstOrDefault(x => x.Product == product);
                // Lifted comparison: an absent item gives null, so a product on one side only
                // always differs and its missing side prints as 0, e.g. server 5 and no local item
                // gives "Name: 5 -> 0".
                if (serverItem?.Amount != localItem?.Amount)
                    errors.AppendLine($"{product.Name}: {serverItem?.Amount ?? 0} -> {localItem?.Amount ?? 0}");
            }
        }

        private IActionResult HandleWarning(string message)
        {
            // Any result other than Yes gives Fail().
            return (AppMessageBox.Show(message + Environment.NewLine + Environment.NewLine + Strings.DoYouWantContinue, Strings.mnuTransferOrders, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes ? Fail() : Done());
        }
    }
}
