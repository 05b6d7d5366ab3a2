/*
 * Builds the recipient list for an order notification and sends the named email event with the
 * order wrapped for the template. Recipients are the order's distributor email when present, the
 * current user's employee email and the current user's superiors. The current user's address also
 * becomes the default sender and reply-to. The event is fetched by EventName, filled in and passed
 * to Notify together with the wrapper.
 */
using System;
using Welvolor.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Templates;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{

    /// <summary>
    /// Sends email to the distributor, the current user and his superiors.
    /// </summary>
    public class EmailAction : TOAction
    {
        public string EventName {get;set;}
        public virtual INotification Notification {get;set;}
        public virtual IManageOrgStructureService ManageOrgStructure {get;set;}
        public virtual ISecurityService SecurityService {get;set;}
        
        protected  override Task< IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default(CancellationToken))
        {
            var dto = context.TO;
            // wrap the order for the e-mail template
            var wrapper = Dalnetix.TOrder.Service.Notification.EmailOrderWrapper.Create(dto);

            // Only OwnerName comes from the order's owner; the wrapper's OwnerDetail below is the
            // current user's employee record.
            var owner = SecurityService.GetUser(dto.Owner);
            if (owner != null) {
                dto.OwnerName = owner.Name;
            }

            var caller = SecurityService.CurrentUser;
            var ce = ManageOrgStructure.GetEmployee(caller.Id);
            wrapper.OwnerDetail = ce; 
           
            var manager = ManageOrgStructure.GetSuperior(caller.Id, true, true);

            
            var emails = new List<EmailAddress>();
            if (!string.IsNullOrEmpty(dto.DistributorEmail)) {
                emails.Add(EmailAddress.Create(dto.DistributorEmail));
            }
            var ownerEmail = EmailAddress.Create(ce.Email);
            emails.Add(ownerEmail);

            emails.AddRange(manager.Select(x => EmailAddress.Create(x.PrintName, x.Email)));
            // Duplicates are dropped first, then any entry with an empty address, so an employee
            // or superior without an email never reaches To.
            emails = emails.Distinct().ToList();
            emails = emails.Where(x => !String.IsNullOrEmpty(x.Address)).ToList();

            EmailNotificationEvent m_o = Notification.GetEvent(EventName) as EmailNotificationEvent;
            m_o.To = emails;
            // default from and reply-to
            if (m_o.From == null)
            {
                m_o.From = ownerEmail;
            }
            // ReplyTo is replaced only when the event has none configured, so a configured
            // reply-to list is kept.
            if (m_o.ReplyTo == null || m_o.ReplyTo.Count == 0)
            {
                m_o.ReplyTo = new List<EmailAddress>();
                m_o.ReplyTo.Add(ownerEmail);
            }

           Notification.Notify(m_o, wrapper);

           return Task.FromResult <IActionResult>(AbstractAction.Done(dto));
        }

    }
}
