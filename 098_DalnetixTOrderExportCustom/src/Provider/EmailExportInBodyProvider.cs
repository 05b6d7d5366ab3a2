/*
 * Emails each transfer order to its distributor and owner; the order data goes to the notification
 * template, and no attachment is set here. The list overload runs the single-order method for each
 * order. It reports success through HandleResult and turns any exception into a FailedOrder
 * action, so one bad order does not stop the rest. The single-order method resolves the owner and
 * fills the addresses of the event named by EventName. It then runs the summary calculation and
 * hands an EmailOrderWrapper to Notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Notification;
using Dalnetix.Common.Service.Contract;
using Welvolor.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider
{

    public class EmailExportInBodyProvider : BaseExportProvider
    {
        protected IManageOrgStructureService OrgStructureService { get; set; }
        
        protected INotification Notification { get; set; }
        
        protected string EventName { get; set; }

        /// <summary>
        /// Semicolon-separated addresses: in test mode they replace all recipients, otherwise they
        /// become the Bcc list. A null value makes Split throw, which Export(List) records as a
        /// failed order.
        /// </summary>
        protected string Recipients { get; set; }
        
        protected bool IsTest { get; set; }

        protected IInstitutionSearchService InstitutionSearchService { get; set; }

        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(EmailExportInBodyProvider));


        public override void Export(List<TransferOrderDto> orders)
        {
            foreach (TransferOrderDto order in orders)
            {
                try
                {
                    Export(order);
                    HandleResult(new OrderResult { Order = order, Status = OrderResultStatus.Exported });
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                    OrderHandler.PerformAction(order, ExportAction.FailedOrder, e.Message);
                }
            }
        }

        protected void Export(TransferOrderDto order)
        {
            // get email of the sender
            var owner = OrgStructureService.GetEmployee(order.Owner, null, null, true);
            if (owner == null)
            {
                throw new ArgumentNullException("owner", "The owner of the order is unknown");
            }

            if (string.IsNullOrEmpty(owner.Email))
            {
                throw new ArgumentNullException("email", "The owner has not valid email address");
            }

            // set email params
            var emailEvent = (EmailNotificationEvent)Notification.GetEvent(EventName);

            // Test mode sends only to Recipients; Bcc and ReplyTo are not assigned on this path,
            // so they stay as GetEvent returned them.
            if (IsTest)
            {
                emailEvent.To = Recipients.Split(';').Select(x => EmailAddress.Create(x)).ToList();
            }
            else
            {
                emailEvent.To = new List<EmailAddress>();

                // Distributor addresses replace the empty list and the owner is appended after
                // them, so DistributorEmail "a@x;b@x" gives To as a@x, b@x and then the owner.
                if (!string.IsNullOrEmpty(order.DistributorEmail))
                {
                    emailEvent.To = order.DistributorEmail.Split(';').Select(x => EmailAddress.Create(x)).ToList();
                }

                emailEvent.To.Add(EmailAddress.Create(owner.Email));

                emailEvent.Bcc = Recipients.Split(';').Select(x => EmailAddress.Create(x)).ToList();

                emailEvent.ReplyTo = new[] {EmailAddress.Create($"{owner.Email}")};
            }

            // The calculation runs before EmailOrderWrapper.Create, so the wrapper is built from
            // the calculated order.
            OrderService.Calculate(order, "SummaryTOCalculation");

            var wrapper = EmailOrderWrapper.Create(order);
            wrapper.OwnerWholeName = owner.PrintName;
            wrapper.OwnerEmail = owner.Email;
            wrapper.OwnerPhone = owner.Phone;

            Log.Debug("Sending notification");

            Notification.Notify(emailEvent, wrapper);
        }

        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            Log.Warning("Should not check status of emailed orders");
        }
    }
}
