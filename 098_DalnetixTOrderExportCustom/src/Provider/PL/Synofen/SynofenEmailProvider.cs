/*
 * Emails each transfer order through a notification event. For every order it builds the To list
 * from the configured recipients and, when enabled, the order owner's email, then adds any Bcc
 * addresses. It runs the order's summary calculation, wraps the order as message data and sends
 * the event. A successful send is reported as an exported result. Any exception is logged and the
 * order is marked as failed. Status checks only log a warning, and splitting confirmed orders is
 * not supported.
 */
using System.Collections.Generic;
using System.Linq;
using Welvolor.Notification;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Notification;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.PL.Synofen;

public class SynofenEmailProvider : BaseExportProvider
{
    #region PrivateDecl

    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SynofenEmailProvider));

    #endregion

    #region Properties

    protected INotification Notification { get; set; }
    protected string EventName { get; set; }
    protected string Recipients { get; set; }
    protected string Bcc { get; set; } = "";
    protected bool AddOrderOwnerToRecipients { get; set; } = true;
    protected IManageOrgStructureService OrgStructureService { get; set; }

    #endregion

    public override void Export(List<TransferOrderDto> orders)
    {
        // Each order has its own try block, so one failing order does not stop the loop.
        // HandleResult is reached only if Export returned without throwing.
        foreach (var order in orders)
            try
            {
                Export(order);
                HandleResult(new OrderResult
                    { Order = order, Status = OrderResultStatus.Exported });
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, ex.Message);
            }
    }

    protected void Export(TransferOrderDto order)
    {
        // The cast requires the configured event to be an EmailNotificationEvent. Otherwise it
        // throws, and the caller marks the order as failed.
        var orderEvent = (EmailNotificationEvent)Notification.GetEvent(EventName);
        var recipients = Recipients ?? "";
        if (AddOrderOwnerToRecipients)
        {
            var owner = OrgStructureService.GetEmployee(order.Owner);
            // A missing owner or email adds only a trailing ";", and RemoveEmptyEntries drops it
            // below. For example, "a@x;b@x" plus owner "c@x" yields three addresses.
            recipients = recipients + ";" + owner?.Email;
        }

        Log.Information("Order Id:{orderId} sending email To:{Recipients} Bcc:{Bcc}", order.Id, recipients, Bcc);

        orderEvent.To = recipients
            .Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(x => EmailAddress.Create(x))
            .ToList();

        // Bcc is assigned only when non-empty; otherwise the event keeps whatever Bcc it already
        // had.
        if (!string.IsNullOrEmpty(Bcc)) orderEvent.Bcc = Bcc.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => EmailAddress.Create(x)).ToList();

        // The calculation runs before wrapping, so the message data carries the computed summary
        // values.
        OrderService.Calculate(order, "SummaryTOCalculation");
        var messageData = EmailOrderWrapper.Create(order);

        Log.Debug("Sending notification");

        Notification.Notify(orderEvent, messageData);
    }

    public override void CheckStatus(List<TransferOrderDto> orders)
    {
        Log.Warning("Should not check status of emailed orders");
    }

    protected override void SplitConfirmedOrder(OrderResult result, bool onlyExport = false)
    {
        throw new NotSupportedException();
    }
}
