/*
 * Emails each transfer order with the order printed as an Excel attachment, optionally adding
 * action links and copying the owner's manager. The list overload passes each order to the
 * single-order Export and forwards the returned OrderResult to HandleResult. The single-order
 * method catches its own exceptions and returns them as Failed results, so callers get a result
 * rather than an exception. The provider's flags choose the recipients. The event comes from
 * EmailEvent when set, or else from Notification by EventName, and its address and attachment
 * lists are overwritten on every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Notification;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Welvolor.Notification;
using Welvolor.Notification.Dto;
using AttachmentDto = Welvolor.Notification.Dto.AttachmentDto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider
{
    public class EmailExportProvider : BaseExportProvider, ISingleExportProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(EmailExportProvider));

        protected IManageOrgStructureService OrgStructureService { get; set; }

        protected INotification Notification { get; set; }

        /// <summary>
        /// When set, this one event object is used for every order instead of a lookup by
        /// EventName, which is why Export(order) reassigns To, Cc, ReplyTo and Attachments on each
        /// call.
        /// </summary>
        protected EmailNotificationEvent EmailEvent { get; set; }

        protected string EventName { get; set; }

        protected List<string> Recipients { get; set; }

        protected Guid? AttachmentTemplateId { get; set; }

        protected bool IsTest { get; set; }

        /// <summary>
        /// Defaults to true, so outside test mode the owner is added to To unless configured
        /// otherwise.
        /// </summary>
        protected bool SendToUser { get; set; } = true;

        protected IInstitutionSearchService InstitutionSearchService { get; set; }

        protected bool SendToPharmacy { get; set; }

        protected bool SendToManager { get; set; }

        protected bool UseNote2 { get; set; }

        protected IList<string> LinkActions { get; set; } = new List<string>();

        protected bool GenerateActionLinks { get; set; }

        /// <summary>
        /// A value of zero or less leaves ValidTo null on the link request; for example, 7 gives
        /// today plus seven days.
        /// </summary>
        protected int LinkValidDays { get; set; }

        public override void Export(List<TransferOrderDto> orders)
        {
            foreach (TransferOrderDto order in orders)
            {
                try
                {
                    var result = Export(order);

                    HandleResult(result);
                }
                catch (Exception e)
                {
                    // Export(order) already turns its exceptions into Failed results, so this
                    // catch is reached mainly when HandleResult throws.
                    Log.Error(e, "Email export failed for order {Id}", order.Id);
                    OrderHandler.PerformAction(order, ExportAction.FailedOrder, e.Message);
                }
            }
        }

        public OrderResult Export(TransferOrderDto order)
        {
            try
            {
                var owner = OrgStructureService.GetEmployee(order.Owner, null, null, true);
                if (owner == null)
                {
                    throw new ArgumentNullException("owner", "The owner of the order is unknown");
                }

                if (string.IsNullOrEmpty(owner.Email))
                {
                    throw new ArgumentNullException("email", "The owner has not valid email address");
                }

                // A null print output ends the order as Failed with the template message, before
                // any email is built.
                var output = OrderService.Print(order, AttachmentTemplateId);
                if (output == null)
                {
                    return new OrderResult(order, OrderResultStatus.Failed, "No print template was found for TO template " + order.TemplateId, UseNote2);
                }

                // uzivatelia/osoby pre email
                var emailEvent = EmailEvent ?? (EmailNotificationEvent)Notification.GetEvent(EventName);

                // To is rebuilt from Recipients, or left empty when Recipients is null. Cc is
                // cleared so that a manager address set for an earlier order on a shared
                // EmailEvent is not carried over.
                emailEvent.To = Recipients?.Select(EmailAddress.Create).ToList() ?? new List<EmailAddress>();
                emailEvent.Cc = new List<EmailAddress>();

                // In test mode neither the owner nor the manager is addressed; ReplyTo and the
                // pharmacist address below are not gated by IsTest.
                if (!IsTest && SendToUser)
                {
                    emailEvent.To.Add(EmailAddress.Create(owner.Email));
                }

                if (!IsTest && SendToManager)
                {
                    // The query is lazy, so managers are looked up one at a time only until the
                    // first one with a non-empty email; a null employee yields a null email and is
                    // skipped.
                    var managerEmail = OrgStructureService.FindManagers(owner.Id, true)
                        .Select(id => OrgStructureService.GetEmployee(null, null, id, false))
                        .Select(m => m?.Email)
                        .FirstOrDefault(e => !string.IsNullOrEmpty(e));
                    // With no manager email found, Cc stays the empty list set above.
                    if (managerEmail != null)
                    {
                        emailEvent.Cc = new List<EmailAddress>(1) {EmailAddress.Create(managerEmail)};
                    }
                }


                emailEvent.ReplyTo = new List<EmailAddress>(1) {EmailAddress.Create(owner.Email)};

                // One Excel attachment is named after the distributor order number, else the order
                // number, else "order". With DistributorOrderNumber null and OrderNumber "T15",
                // the file is "T15.xls".
                emailEvent.Attachments = new List<AttachmentDto>(1)
                {
                    new AttachmentDto
                    {
                        ContentType = "application/vnd.ms-excel",
                        Data = output,
                        Name =  $"{order.DistributorOrderNumber ?? order.OrderNumber ?? "order"}.xls"
                    }
                };


                // The institution is loaded when missing or unnamed because the template object
                // below reads its name and address; this replaces order.Institution on the order
                // itself.
                if (order.Institution == null || string.IsNullOrEmpty(order.Institution.Name))
                {
                    order.Institution = InstitutionSearchService.Search(order.InstitutionId);
                }

                // Blank or whitespace pharmacist emails are skipped.
                if (SendToPharmacy && !string.IsNullOrWhiteSpace(order.PharmacistEmail))
                {
                    emailEvent.To.Add(EmailAddress.Create(order.PharmacistEmail));
                }

                IList<ActionLinkDto> actionLinks = new List<ActionLinkDto>();
                if (GenerateActionLinks)
                {
                    try
                    {
                        var linkBaseName = order.DistributorOrderNumber ?? order.OrderNumber ?? "order";
                        DateTime? validTo = LinkValidDays > 0
                            ? DateTime.Today.AddDays(LinkValidDays)
                            : null;

                        // The async link factory is waited on synchronously. An
                        // OrderActionLinkException fails the order before any email is sent, while
                        // other exceptions reach the outer catch.
                        actionLinks = OrderActionLinkFactory.CreateLinksAsync(
                                new OrderActionLinkRequest
                                {
                                    OrderId = order.Id,
                                    BaseName = linkBaseName,
                                    LinkActions = LinkActions,
                                    ValidTo = validTo,
                                    OwnerId = order.Owner,
                                    OwnerEmail = owner.Email,
                                    RecipientEmail = owner.Email,
                                    InstitutionId = order.InstitutionId
                                })
                            .AsTask()
                            .GetAwaiter()
                            .GetResult();
                    }
                    catch (OrderActionLinkException ex)
                    {
                        Log.Error(
                            "Action link generation failed for order {Id}, action {LinkAction}: {Message}",
                            order.Id,
                            ex.LinkAction,
                            ex.Message);

                        return new OrderResult(
                            order,
                            OrderResultStatus.Failed,
                            ex.Message,
                            UseNote2);
                    }
                }


                // order attributes 
                var wrapper = new
                {
                    ActionLinks = actionLinks,
                    InstitutionName = order.Institution.Name,
                    Address = order.Institution.Address.Line1,
                    InstitutionCity = order.Institution.Address.City,
                    InstitutionIcoName = order.Institution.Ico,
                    InstitutionEmail = order.Institution.Address.EmailWork,
                    InstitutionPhone = order.Institution.Address.PhoneWork1,
                    order.DistribInstCode,
                    OrderDate = order.Date,
                    OrderDistributorOrderNo = order.DistributorOrderNumber,
                    OrderDistributorName = order.DistributorName,
                    OrderDistributorEmail = order.DistributorEmail,
                    OrderNote = order.Note,
                    OrderTemplate = order.TemplateName,
                    OrderNo = order.OrderNumber,
                    OwnerWholeName = owner.PrintName,
                    OwnerEmail = owner.Email,
                    OwnerPhone = owner.Phone
                };

                // Any exception up to here, including a null Institution.Address while building
                // the template object, becomes a Failed result in the catch below.
                Log.Debug("Sending notification");

                Notification.Notify(emailEvent, wrapper);

                // Exported is returned once Notify returns without throwing.
                return new OrderResult
                {
                    Order = order,
                    Status = OrderResultStatus.Exported
                };
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                return new OrderResult(order, OrderResultStatus.Failed, e.Message, UseNote2);
            }
        }

        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            Log.Warning("Should not check status of emailed orders");
        }
    }
}
