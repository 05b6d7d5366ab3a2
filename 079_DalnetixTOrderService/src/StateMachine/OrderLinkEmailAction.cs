/*
 * Sends an order email whose template also receives action links created for the order, addressed
 * to a single recipient. That recipient is the institution's work email, else its home email, else
 * the owner's email. Link actions come from the comma-separated parameter, and the links can
 * expire after LinkValidDays. A missing recipient, a link creation error or an unknown
 * notification event each ends in a failed result instead of a sent email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Notification;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public class OrderLinkEmailAction : EmailAction
    {
        public IList<string> LinkActions { get; set; } = new List<string>();
        public int LinkValidDays { get; set; }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            // For example, " approve, ,reject" becomes approve and reject; an empty parameter
            // keeps the current list.
            if (!string.IsNullOrEmpty(parameters))
            {
                LinkActions = parameters.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Trim())
                    .Where(p => p.Length > 0)
                    .ToList();
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            return ExecuteInternalAsync(context, ct);
        }

        private async Task<IActionResult> ExecuteInternalAsync(TOProcess context, CancellationToken ct)
        {
            var dto = context.TO;
            var owner = SecurityService.GetUser(dto.Owner);
            if (owner != null)
            {
                dto.OwnerName = owner.Name;
            }

            var institutionEmail = string.IsNullOrEmpty(dto.Institution?.Address?.EmailWork) ? dto.Institution?.Address?.EmailHome : dto.Institution?.Address?.EmailWork;
            var recipientEmail = !string.IsNullOrEmpty(institutionEmail) ? institutionEmail : owner?.Email;

            if (string.IsNullOrEmpty(recipientEmail))
            {
                return RetFail(dto, "No recipient e-mail!");
            }

            // The order number names the links; the order name is used only when there is no
            // number.
            var baseName = string.IsNullOrEmpty(dto.OrderNumber) ? dto.Name : dto.OrderNumber;

            // With LinkValidDays 7, the links are valid until today plus seven days; zero or a
            // negative value passes null.
            DateTime? validTo = LinkValidDays > 0 ? DateTime.Today.AddDays(LinkValidDays) : null;

            IList<ActionLinkDto> links;
            // Only OrderActionLinkException is turned into a failed result carrying its message;
            // any other exception propagates.
            try
            {
                links = await OrderActionLinkFactory.CreateLinksAsync(new OrderActionLinkRequest
                {
                    OrderId = dto.Id,
                    BaseName = baseName,
                    LinkActions = LinkActions,
                    ValidTo = validTo,
                    OwnerId = dto.Owner,
                    OwnerEmail = owner?.Email,
                    RecipientEmail = recipientEmail,
                    InstitutionId = dto.Institution?.Id
                }, ct).ConfigureAwait(false);
            }
            catch (OrderActionLinkException ex)
            {
                return RetFail(dto, ex.Message);
            }

            var notificationEvent = Notification.GetEvent(EventName) as Welvolor.Notification.EmailNotificationEvent;
            if (notificationEvent == null)
            {
                return RetFail(dto, "Notification event '" + EventName + "' not found!");
            }

            // With no owner user, no From or ReplyTo default is set and the event's configured
            // values stay.
            var ownerEmail = owner != null ? Welvolor.Notification.EmailAddress.Create(owner.Email) : null;

            // To is replaced with just the one recipient, unlike the base action, which also mails
            // the distributor and superiors.
            notificationEvent.To = new List<Welvolor.Notification.EmailAddress> { Welvolor.Notification.EmailAddress.Create(recipientEmail) };
            if (notificationEvent.From == null && ownerEmail != null)
            {
                notificationEvent.From = ownerEmail;
            }
            if (notificationEvent.ReplyTo == null || notificationEvent.ReplyTo.Count == 0)
            {
                if (ownerEmail != null)
                {
                    notificationEvent.ReplyTo = new List<Welvolor.Notification.EmailAddress> { ownerEmail };
                }
            }

            var wrapper = Dalnetix.TOrder.Service.Notification.EmailOrderWrapper.Create(dto);
            wrapper.ActionLinks = links;

            Notification.Notify(notificationEvent, wrapper);

            return Done(dto);
        }
    }
}
