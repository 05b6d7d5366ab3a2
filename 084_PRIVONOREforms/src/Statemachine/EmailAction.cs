/*
 * Sends a form by email through a named notification event, optionally attaching the form's
 * printed PDF. It reuses an existing PDF attachment or prints and stores a new one through the
 * inherited Print. It then picks the main recipient from the form and checks the address. To, Cc,
 * Bcc and ReplyTo are built from that recipient, the current user and the process context.
 * Value-processor data and context output data are merged into the notification data before Notify
 * is called. When preview is on and the context lacks the "PREVIEWED" confirmation key, the data
 * is processed as a preview, and the action returns a PREVIEW user action that carries the
 * rendered template instead of Done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Template;
using Welvolor.Notification;
using Welvolor.StateMachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Helpers;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Notification;
using Dalnetix.Notification.Email;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;

namespace PRIVONOR.Eforms.Statemachine;

public class EmailAction : PrintAction
{
    public string EventName { get; set; }
    public string EmailField { get; set; }
    public string TemplateName { get; set; }

    public virtual INotification Notification { get; set; }
    public virtual ITokenManager TokenManager { get; set; }
    protected IPersonDao PersonDao { get; set; }
    protected IManageOrgStructureService ManageOrgStructureService { get; set; }

    public EmailAction(string eventname, INotification notification, IPersonDao personDao,
        ICoValueDao coValueDao,
        IContractDao contractDao,
        IContractTemplateDao contractTemplateDao,
        ISecurityService securityService,
        PrintHelper printHelper, DalnetixTemplateProcessor templateProcessor,
        IStorageStrategy storageStrategy,
        IEformService eformService,
        IFormValueProcessorFactory formValueProcessor,
        IManageOrgStructureService orgStructureService)
        : base(coValueDao, contractDao, contractTemplateDao, securityService, printHelper, templateProcessor,
            storageStrategy, eformService, formValueProcessor)
    {
        this.EventName = eventname;
        this.Notification = notification;
        this.PersonDao = personDao;
        this.ManageOrgStructureService = orgStructureService;
    }

    /// <summary>
    /// Expects "event;template[;preview]". Fewer than two parts leaves everything unchanged, so
    /// "EVT" alone is ignored. Empty parts keep the current value. The preview flag is read only
    /// when there are exactly three parts: "E;T;true" sets Preview, and text such as "yes" makes
    /// Convert.ToBoolean throw FormatException.
    /// </summary>
    public override void SetParams(string parameters)
    {
        base.SetParams(parameters);
        if (!string.IsNullOrEmpty(parameters))
        {
            var strArrays = parameters.Split(';', StringSplitOptions.None);
            if (strArrays.Length >= 2)
            {
                if (!string.IsNullOrEmpty(strArrays[0]))
                {
                    this.EventName = strArrays[0];
                }

                if (!string.IsNullOrEmpty(strArrays[1]))
                {
                    this.TemplateName = strArrays[1];
                }
                if (strArrays.Length == 3)
                {
                    this.Preview = Convert.ToBoolean(strArrays[2], CultureInfo.InvariantCulture);
                }
            }
        }
    }

    public bool Preview { get; set; }
    protected override Task<IActionResult> InnerExecuteAsync(FormProcess context,
        CancellationToken ct = default(CancellationToken))
    {
        FormDto dto = context.CurrentForm;
        // For valuelist and multivalue fields (case-insensitive type match), marks each list item
        // whose value appears in SelectedValues as Selected, so rendering sees the choices. A null
        // SelectedValues marks nothing.
        foreach (var value in dto.Values)
        {
            if (value.Type.Equals("valuelist", StringComparison.InvariantCultureIgnoreCase)
                || value.Type.Equals("multivalue", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var valueItem in value.ValueList)
                {
                    if (value.SelectedValues?.Contains(valueItem.Value) ?? false)
                    {
                        valueItem.Selected = true;
                    }
                }
            }
        }

        var valueProcessor = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor);

        var attachments = this.EformService.FindAttachments(dto.Id, null, false);
        // The first lookup uses the name derived from the context's attachment template.
        var attname = valueProcessor.GenerateAttchName(dto, context.AttchTemp);
        var att = attachments.FirstOrDefault(x => x.Name.StartsWith(attname));
        if (att == null)
        {
            // No match, so the form is printed. The name is then regenerated from the template
            // actually used, which can differ from the first guess. If an attachment with that
            // name already exists, it is loaded and the fresh print is discarded; otherwise the
            // print is saved as a new attachment.
            att = new AttachmentDto
            {
                Name = attname,
                FileName = attname + ".pdf"
            };
            var d = Print(context, dto, out var exCtx, out var usedPrintTemplate);
            attname = valueProcessor.GenerateAttchName(dto, usedPrintTemplate);
            att.Name = attname;
            att.Data = (byte[])d.Data;
            var att2 = attachments.FirstOrDefault(x => x.Name.StartsWith(attname));
            if (att2 == null)
            {
                EformService.SaveAttachment(null, dto.Id, att.Name, att.Data, att.FileName, false, AttachmentStatus.New);
            }
            else
            {
                att = EformService.GetFormAttachment(att2.Id);
            }
        }
        else
        {
            att = this.EformService.GetFormAttachment(att.Id);
        }

        // NoAttch only keeps the file out of the email; the lookup, printing and saving above
        // still happen.
        if (context.NoAttch)
        {
            att = null;
        }

        var user = this.SecurityService.CurrentUser;

        var to = this.GetRecepient(dto);

        // Both address checks fail with a message. Messages is created first when null so Add
        // works. These checks run even when the context later overrides recipients.
        if (string.IsNullOrEmpty(to.Address))
        {
            var failresult = Fail(dto);
            failresult.Messages ??= new List<string>();
            failresult.Messages.Add(Dalnetix.Resources.SR.Messages.error_emailMissing);
            return Task.FromResult(failresult);
        }

        if (!EmailHelper.IsValidEmail(to.Address))
        {
            var failresult = Fail(dto);
            failresult.Messages ??= new List<string>();
            failresult.Messages.Add(Dalnetix.Resources.SR.Messages.error_emailFormat);
            return Task.FromResult(failresult);
        }

        // An event that is missing or is not an email event fails with no message.
        var nevent = (this.Notification.GetEvent(this.EventName) as EmailNotificationEvent);

        if (nevent == null)
        {
            return Task.FromResult(Fail(dto));
        }

        // Assigns fresh To, Cc and Bcc lists, so only the addresses added here are used.
        nevent.To = new List<EmailAddress>();

        // OverwriteEmailRecipients leaves out the form's own recipient, so only the context's
        // addresses are used.
        if (!context.OverwriteEmailRecipients)
        {
            nevent.To.Add(to);
        }

        context.GetRecipientAddresses().ForEach(x => nevent.To.Add(EmailAddress.Create(x)));

        nevent.Cc = new List<EmailAddress>();
        context.GetCcAddresses().ForEach(x =>nevent.Cc.Add(EmailAddress.Create(x)));

        nevent.Bcc = new List<EmailAddress>();
        // The current user is blind-copied unless the context overrides Bcc. The context's Bcc
        // addresses are added in either case.
        if (!string.IsNullOrEmpty(user.Email) && !context.OverwriteBcc)
        {
            nevent.Bcc.Add(EmailAddress.Create(user.Email));
        }

        context.GetBccAddresses().ForEach(x =>nevent.Bcc.Add(EmailAddress.Create(x)));

        // Only the sender's display name changes; the From address stays as configured on the
        // event. Replies go to the current user.
        if (!string.IsNullOrEmpty(user.Email))
        {
            nevent.From.Name = user.Name;
            nevent.ReplyTo = new List<EmailAddress>();
            nevent.ReplyTo.Add(EmailAddress.Create(user.Name, user.Email));
        }


        var notificationDataContext = new DalnetixNotificationDataContext();
        notificationDataContext.Dto = dto;
        var valueProcessorOutputData = new FormValueProcessorContext();
        FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor).PrepareForNotification(dto, valueProcessorOutputData);
        // Context output data is copied after the processor data, so a key present in both takes
        // the context's value.
        foreach (var key in valueProcessorOutputData.Keys)
        {
            notificationDataContext.OutputData[key] = valueProcessorOutputData[key];
        }
        foreach (var key in context.OutputData)
        {
            notificationDataContext.OutputData[key.Key] = key.Value;
        }
        if (att != null)
        {
            // The mail attachment is named after the form number plus ".pdf", whatever the stored
            // attachment is called.
            var attac = new Welvolor.Notification.Dto.AttachmentDto
            {
                ContentType = "Application/Pdf",
                Name = dto.Number + ".pdf",
                Data = att.Data
            };

            notificationDataContext.Attachments.Add(attac);
        }

        if (nevent != null)
        {
            // A template given in the parameters replaces the event's template.
            if (!string.IsNullOrEmpty(this.TemplateName))
            {
                nevent.Template = this.TemplateName;
            }

            var previewed = false;
            // Preview happens once. The caller sets the "PREVIEWED" confirmation key, and the next
            // run is then processed without preview.
            if (Preview && !context.HasConfirmationKey("PREVIEWED"))
            {
                notificationDataContext.SetProcessingType(Welvolor.Templates.ProcessingType.Preview);
                previewed = true;
            }

            this.Notification.Notify(nevent, notificationDataContext);
            // The PREVIEW action is returned only when rendering produced a template. A preview
            // with a null template returns Done. context.Id must parse as a Guid, or the
            // constructor throws.
            return Task.FromResult(
                previewed && notificationDataContext.Template != null
                    ? new UserActionActionResult(new UserAction("PREVIEW", new Guid(context.Id)))
                    {
                        State = ResultState.OK,
                        Action =
                        {
                            Data =
                            {
                                {"TEMPLATE", notificationDataContext.Template}
                            }
                        }
                    }
                    : Done(dto)
            );
        }

        return Task.FromResult(Fail(dto));
    }

    /// <summary>
    /// Picks the address in this order: the processor's "EMAIL" translation, the person's work
    /// email, the home email, then the org-structure employee record. For example, with no EMAIL
    /// value and an empty work email, a home address is used. The display name is the person's
    /// PrintName, or null.
    /// </summary>
    private EmailAddress GetRecepient(FormDto dto)
    {
        var procesor = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor);
        var email = procesor.Translate(dto, "EMAIL").FirstOrDefault()
            ?.Value;
        if (string.IsNullOrEmpty(email))
        {
            email = dto.Person?.Address?.EmailWork;
        }

        if (string.IsNullOrEmpty(email))
        {
            email = dto.Person?.Address?.EmailHome;
        }

        if (string.IsNullOrEmpty(email) && dto.Person != null)
        {
            email = this.ManageOrgStructureService.GetEmployee(null, null, dto.Person?.Id, false).Email;
        }

        return EmailAddress.Create(dto.Person?.PrintName, email);
    }
}
