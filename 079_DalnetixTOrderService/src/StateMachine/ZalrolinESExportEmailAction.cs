/*
 * Emails a PDF print of the order to the institution and the order owner, choosing the mail
 * template from the order's template id. Any exception inside the step is swallowed, so the step
 * completes with the order whether or not a mail went out. Sending is skipped when a dynamic value
 * marks the institution as excluded, when the template id is in neither allowed list, or when no
 * recipient remains.
 */
namespace Dalnetix.TOrder.Service.StateMachine
{
    using Welvolor.Notification;
    using Welvolor.Notification.Dto;
    using Dalnetix.Common.Service.Contract;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Common.Service.Contract.Dto.DF;
    using Dalnetix.Security.Service.Contract;
    using Dalnetix.Security.Service.Contract.DTO;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using Dalnetix.TOrder.Service.Notification;
    using Spring.Util;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Welvolor.StateMachine;
    using AttachmentDto = Welvolor.Notification.Dto.AttachmentDto;
    public class ZalrolinESExportEmailAction : TOAction
    {
        public INotification Notification { get; set; }
        public string EmailEventName { get; set; }
        public Guid EmailAttachmentPrintTemplateId { get; set; }
        public Guid ExcludingProfileId { get; set; }
        public string ExcludingProfileValue { get; set; }
        public List<Guid> AllowedTemplateTransferIds { get; set; }
        public List<Guid> AllowedTemplateDirectoIds { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }
        public IInstitutionSearchService InstitutionSearchService { get; set; }
        public WinTemplateOrderParser TemplateParser { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            try
            {
                IList<DFItemValueDto> emailexcludevalue = DynamicValuesService.GetValue(ExcludingProfileId, context.TO.Institution.Id);
                // Only the institution's first dynamic value under ExcludingProfileId is compared,
                // with ordinal equality, against ExcludingProfileValue.
                if (emailexcludevalue != null && emailexcludevalue.Count > 0 && emailexcludevalue[0].Value == ExcludingProfileValue)
                {
                    return Task.FromResult(AbstractAction.Done(context.TO));
                }

                EmailNotificationEvent evt = (EmailNotificationEvent)Notification.GetEvent(EmailEventName);

                // The transfer list is checked first, so an id found in both lists gets the
                // transfer template.
                if (AllowedTemplateTransferIds.Contains(context.TO.TemplateId))
                {
                    evt.Template = "TO_EMAIL_TO_PHARMACY_TEMPLATE_TRANSFER";
                }
                else if (AllowedTemplateDirectoIds.Contains(context.TO.TemplateId))
                {
                    evt.Template = "TO_EMAIL_TO_PHARMACY_TEMPLATE_DIRECTO";
                }
                else
                {
                    return Task.FromResult(AbstractAction.Done(context.TO));
                }

                // Recipients are rebuilt on each run rather than added to those configured on the
                // event.
                evt.To = new List<EmailAddress>();

                IList<ContactInformationDto> InstitutionCI = InstitutionSearchService.GetInstitutionDetail(context.TO.Institution.Id, null);
                // The institution's address is refreshed from the first search result before its
                // work email is read. The print name becomes the display name.
                context.TO.Institution.Address = InstitutionCI[0].Institution.Address;
                EmailAddress email = EmailAddress.Create(context.TO.Institution.PrintName, context.TO.Institution.Address.EmailWork);
                UserDto userInfo = SecurityService.GetUser(context.TO.Owner);

                // Orders on the one fixed channel id do not mail the institution. All other
                // orders, including those with no channel, do.
                if (context.TO.Channel == null || context.TO.Channel.Id != new Guid("26E5A729-1E8B-4CCD-97E7-6AC895C3F489"))
                {
                    evt.To.Add(email);
                }
                // The owner is added whenever the user lookup returns a non-empty email.
                if (!string.IsNullOrEmpty(userInfo?.Email))
                {
                    evt.To.Add(EmailAddress.Create(userInfo.Email));
                }

                if (evt.To.Count == 0)
                {
                    return Task.FromResult(AbstractAction.Done(context.TO));
                }

                AttachmentDto attach = PrintOrder(context.TO);
                if (attach != null)
                {
                    evt.Attachments = new List<AttachmentDto>();
                    evt.Attachments.Add(attach);
                }
                Notification.Notify(evt, context.TO);
            }
            catch
            {
                //Musime pokracovat, i kdyz se notifikace nepodari
            }
            return Task.FromResult(AbstractAction.Done(context.TO));
        }

        private AttachmentDto PrintOrder(TransferOrderDto order)
        {
            // Prints with the configured print template. A null order number gives the file name
            // ".pdf".
            byte[] content = TemplateParser.PrintOrder(order, EmailAttachmentPrintTemplateId);
            return new AttachmentDto()
            {
                ContentType = "application/pdf",
                Data = content,
                Name = order.OrderNumber + ".pdf"
            };
        }
    }

} //namespace
