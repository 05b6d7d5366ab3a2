/*
 * Emails the order's signed confirmation PDF to the customer institution, in up to two passes. On
 * the first pass the institution's work and home addresses decide what happens: with neither the
 * step fails, with one that address is used, and with both the process pauses on a SELECT_EMAIL
 * user action. On the second pass the addresses the user picked are used. The step then loads the
 * attachment named by SignOrderConfirmationAction.GenerateAttchName, fills the configured
 * notification event, writes an audit entry and calls Notify.
 */
namespace Dalnetix.TOrder.Service.StateMachine
{
    using Welvolor.Notification; using Welvolor.Notification.Dto; using Welvolor.StateMachine;
    using Welvolor.Templates; using Dalnetix.Audit.Contract;
    using Dalnetix.Common.Service.Contract;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core.Dto; using Dalnetix.Notification;
    using Dalnetix.OrgStructure.Service.Contract;
    using Dalnetix.OrgStructure.Service.Contract.Dto;
    using Dalnetix.Security.Service.Contract;
    using Dalnetix.Security.Service.Contract.DTO; using Dalnetix.Templates;
    using Dalnetix.StateMachine;
    using Dalnetix.TOrder.Service.Contract;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using Dalnetix.TOrder.Service.Notification;
    using Spring.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class AttEmailAction : TOAction
    {
        public virtual INotification Notification { get; set; }
        public virtual IManageOrgStructureService ManageOrgStructure { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual IManageOrderService OrderService { get; set; }
        public DalnetixTemplateProcessor DalnetixTemplateProcessor { get; set; }
        public IChannelFactory ChannelFactory { get; set; }
        public Welvolor.Notification.IDataAdapterFactory DataAdapterFactory { get; set; }
        public IAuditService AuditService { get; set; }

        public string EventName { get; set; }
        public string TemplateName { get; set; }

        /// <summary>
        /// Expects "eventName;templateName". With fewer than two segments nothing changes, segments
        /// after the second are ignored, and an empty segment keeps the earlier value:
        /// "MAIL_EVT;;X" sets EventName and leaves TemplateName as it was.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            if (string.IsNullOrEmpty(parameters)==false)
            {
                string[] Params = parameters.Split(';');
                if (Params.Length >= 2)
                {
                    if (string.IsNullOrEmpty(Params[0])==false)
                        EventName = Params[0];
                    if (string.IsNullOrEmpty(Params[1])==false)
                        TemplateName = Params[1];
                }
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            AssertUtils.ArgumentNotNull(context, "TOProcess");

            var emailAddresses = new List<EmailAddress>();
            // No confirmation key means the first pass. A key of SELECT_EMAIL in any case, with at
            // least one selected address, means the user answered the prompt, and every selected
            // address becomes a recipient. Any other key, or SELECT_EMAIL with an empty selection,
            // throws InvalidOperationException.
            if (string.IsNullOrEmpty(context.UserConfirmationKey))
            {
                // Identifies the SELECT_EMAIL user action built below.
                string buttonAction = Guid.NewGuid().ToString();

                var emailWork = context.TO.Institution.Address.EmailWork;
                var emailHome = context.TO.Institution.Address.EmailHome;


                // When exactly one address is non-empty, the final else branch makes it the sole
                // recipient.
                if (string.IsNullOrEmpty(emailWork) && string.IsNullOrEmpty(emailHome))
                    return Task.FromResult<IActionResult>(AbstractAction.Fail("User does not have email address!"));
                else if (!string.IsNullOrEmpty(emailWork) && !string.IsNullOrEmpty(emailHome))
                {
                    // With two addresses the step returns an OK result at this point. The result
                    // carries a user action whose data maps each address to itself so the user can
                    // choose. SkipNextAction is set on the context first.
                    context.SkipNextAction = true;
                    var action = new UserActionActionResult(new UserAction("SELECT_EMAIL",new Guid(buttonAction))
                    {
                        Data = {{ emailWork, emailWork },{ emailHome, emailHome }}
                    }) { State = ResultState.OK };

                    return Task.FromResult((IActionResult)action);
                }
                else
                    emailAddresses.Add(EmailAddress.Create(string.IsNullOrEmpty(emailWork) ? emailHome : emailWork));
            }
            else if (context.UserConfirmationKey.Equals("SELECT_EMAIL", StringComparison.InvariantCultureIgnoreCase) && context.SelectedEmails.Count > 0)
                emailAddresses.AddRange(context.SelectedEmails.Select(mail => EmailAddress.Create(mail)));
            else
                throw new InvalidOperationException("Unsupported user confirmation key.");

            var order = context.TO;

            

            var attname = SignOrderConfirmationAction.GenerateAttchName(order);
            
            // Takes the first attachment whose name equals the generated name, ignoring case, and
            // skips unnamed ones. When none matches, nothing is fetched and attachment stays null.
            var orderAttachment = order.Attachments.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals(attname, StringComparison.InvariantCultureIgnoreCase));

            var attachment = orderAttachment == null ? null : OrderService.GetAttachment(orderAttachment.Id, new FileInfoDto());

            // A missing template is reported before a missing attachment.
            if (string.IsNullOrEmpty(TemplateName))
                return Task.FromResult(RetFail(order, "Template not set!"));

            if (attachment == null) return Task.FromResult(RetFail(order, "Attachment not found!"));

            SecurityService.GetUser(order.Owner);
            var user = SecurityService.CurrentUser;
            
            // The current user's employee email becomes the fallback reply-to address.
            EmployeeDto employee = ManageOrgStructure.GetEmployee(user.Id);
            

            // The event registered under EventName must be a DalnetixEmailNotificationEvent.
            // Otherwise the as-cast yields null and setting Template throws.
            DalnetixEmailNotificationEvent eventToNotify = Notification.GetEvent(EventName) as DalnetixEmailNotificationEvent;
            eventToNotify.Template = TemplateName;
            var userSenderEmail = EmailAddress.Create(employee.Email);
            // A configured ReplyTo is kept, and only a null or empty list is replaced. To, in
            // contrast, is always overwritten with the addresses chosen above.
            if (eventToNotify.ReplyTo == null ||  eventToNotify.ReplyTo.Count == 0)
                eventToNotify.ReplyTo = new List<EmailAddress>() { userSenderEmail };
            eventToNotify.To = emailAddresses;
            if (eventToNotify.Bcc == null)
                eventToNotify.Bcc = new List<EmailAddress>();
            // Attachments already on the event are replaced by the single PDF.
            eventToNotify.Attachments = new List<Welvolor.Notification.Dto.AttachmentDto>()
            {
                new Welvolor.Notification.Dto.AttachmentDto() { ContentType = "Application/Pdf", Name = attachment.Filename, Data = attachment.Data}
            };

            #region Audit
            var auditContext = new Dictionary<string, object>
            {
                { "OrderId",order.Id},
                {"AttachmentName",attachment.Filename },
                {"AttachmentId", attachment.Id},
                { "Recepients", eventToNotify.To }
         };

            // The audit entry is written before Notify is called.
            AuditService.Audit("Order", "AttEmail", auditContext, SecurityService.CurrentUser.Id);
            #endregion

            // The template model repeats the PDF. It also carries the current user's contact data,
            // the customer name and the order number.
            Notification.Notify(eventToNotify,
                new AttEmailOrderWrapper()
                    {
                        UserName = user.Name,
                        UserEmail = user.Email,
                        UserPhone = user.Phone,
                        CustomerName = context.TO.Institution.Name,
                        ProcessType = ProcessingType.Normal,
                        TemplateName = context.TO.TemplateName,
                        OrderId = context.TO.OrderNumber,
                        Attachments = new List<Welvolor.Notification.Dto.AttachmentDto>()
                            {
                                new Welvolor.Notification.Dto.AttachmentDto()
                                    {
                                        ContentType = "Application/Pdf",
                                        Name = attachment.Filename,
                                        Data = attachment.Data
                                    }
                            },
                        ProcessingInfo = new DalnetixProcessingInfo()
                        {
                            IsPdf = false,
                            CreateUserLogin = SecurityService.CurrentUser.Name,
                            IncludeSeed = false,
                            SeedImage = null,
                            UseDocX = false
                        }
                    });
            return Task.FromResult(AbstractAction.Done(order));
        }
    }
}
