/*
 * Sends an email notification as a step of a form's state machine, for the current form or, when
 * the event asks for it, for each of its child forms. SetParams reads the event name and an
 * optional template name. SendEmail looks up the notification event and either handles the form
 * itself or builds a process for each child form. SendEmailActionForForm then fills the event's
 * To, Cc and Bcc lists from the configured sources, builds placeholder data and attachments,
 * applies environment recipient overrides and hands everything to the notification service.
 * Private helpers turn semicolon-separated text into addresses and resolve supplier, manager,
 * person, institution and state-machine-user emails.
 */
using Welvolor.Notification;
using Welvolor.StateMachine;
using PRIVONOR.Configuration;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Claims;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine;

/// <summary>
/// Derives from PrintAction so that the event's contract templates can be rendered with the
/// inherited Print and attached to the mail.
/// </summary>
public class SendEmailAction : PrintAction
{
    /// <summary>
    /// Logger bound to this class's context, shared by all instances.
    /// </summary>
    static readonly ILogger Log = Serilog.Log.ForContext<SendEmailAction>();
    /// <summary>
    /// Set by SetParams from the first parameter segment and read by InnerExecuteAsync as the
    /// notification event to look up.
    /// </summary>
    public string EventName { get; set; }
    /// <summary>
    /// Set from the second parameter segment; when non-empty it replaces the event's own template
    /// just before sending.
    /// </summary>
    public string TemplateName { get; set; }
    public virtual Welvolor.Notification.INotification Notification { get; set; }
    protected IPersonDao PersonDao { get; set; }
    public IInstitutionDao InstitutionDao { get; set; }
    public IWorkplaceDao WorkplaceDao { get; set; }
    protected IBinaryDataDao BinaryDataDao { get; set; }
    public IRepManagerRelationDao RepManagerRelationDao { get; set; }
    /// <summary>
    /// Extra placeholder values that are written last into the email output data, so they overwrite
    /// any key of the same name from the form, the process or the transition.
    /// </summary>
    public Dictionary<string, string> AdditionalOutputData { get; set; } = new Dictionary<string, string>();
    protected IManageOrgStructureService ManageOrgStructureService { get; set; }
    private INoteSearchService NoteSearchService { get; set; }
    public Welvolor.Templates.ITemplateManager TemplateManager { get; set; }
    /// <summary>
    /// Stored binary data ids that are always attached, each loaded and decompressed if
    /// bzip-compressed, with no check against duplicates.
    /// </summary>
    public List<Guid> ExtraAttachmentBinaryDataIds { get; set; } = new List<Guid>();
    public ProcessFactory ProcessFactory { get; set; }
    /// <summary>
    /// When non-empty and the event asks for all attachments, these ids are used in place of the
    /// form's stored attachments.
    /// </summary>
    public List<Guid> WinClientAttachmentBinaryDataIds { get; set; } = new List<Guid>();
    /// <summary>
    /// Placeholder values from the WinClient; they only fill placeholders the server-side processor
    /// did not produce.
    /// </summary>
    public List<PlaceholderValueWithReplace> WinClientPlaceholderValues { get; set; } = new List<PlaceholderValueWithReplace>();

    /// <summary>
    /// Supplies the state model used to build processes for child forms.
    /// </summary>
    public MachineHelper MachineHelper { get; set; }

    /// <summary>
    /// The print-related dependencies are passed to PrintAction; the rest are kept for recipient
    /// lookup, attachments and child-form handling.
    /// </summary>
    public SendEmailAction(Welvolor.Notification.INotification notification,
        IPersonDao personDao,
        IInstitutionDao institutionDao,
        ICoValueDao coValueDao,
        IContractDao contractDao,
        IContractTemplateDao contractTemplateDao,
        ISecurityService securityService,
        PrintHelper printHelper,
        DalnetixTemplateProcessor templateProcessor,
        IStorageStrategy storageStrategy,
        IEformService eformService,
        IFormValueProcessorFactory formValueProcessor,
        IManageOrgStructureService orgStructureService,
        INoteSearchService noteSearchService,
        Welvolor.Templates.ITemplateManager templateManager,
        IRepManagerRelationDao repManagerRelationDao,
        ProcessFactory processFactory,
        MachineHelper machineHelper,
        IBinaryDataDao binaryDataDao,
        IWorkplaceDao workplaceDao
    )
        : base(coValueDao, contractDao, contractTemplateDao, securityService,
            printHelper, templateProcessor, storageStrategy, eformService, formValueProcessor)
    {
        Notification = notification;
        PersonDao = personDao;
        InstitutionDao = institutionDao;
        ManageOrgStructureService = orgStructureService;
        NoteSearchService = noteSearchService;
        TemplateManager = templateManager;
        RepManagerRelationDao = repManagerRelationDao;
        ProcessFactory = processFactory;
        MachineHelper = machineHelper;
        BinaryDataDao = binaryDataDao;
        WorkplaceDao = workplaceDao;
    }

    /// <summary>
    /// Parameters are "event;template". For example "A;B" sets EventName to "A" and TemplateName to
    /// "B". "A" alone sets only EventName, and ";B" leaves EventName as it was. Any segments after
    /// the second are ignored.
    /// </summary>
    public override void SetParams(string parameters)
    {
        // The base class is given the whole string first, so it can read whatever it needs from
        // the same parameters.
        base.SetParams(parameters);
        if (!string.IsNullOrEmpty(parameters))
        {
            var parts = parameters.Split(';');
            if (parts != null && parts.Length > 0)
            {
                if (!string.IsNullOrEmpty(parts[0]))
                {
                    EventName = parts[0];
                }
                if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
                {
                    TemplateName = parts[1];
                }
            }
        }
    }

    protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
    {
        // Passes the properties filled by SetParams, so SetParams has to run before execution for
        // an event to be found.
        return await SendEmail(context, EventName, TemplateName, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The parameters hide the properties of the same name within this method only.
    /// SendEmailActionForForm still reads the TemplateName property for its override.
    /// </summary>
    public async Task<IActionResult> SendEmail(FormProcess context, string EventName, string TemplateName, CancellationToken ct = default)
    {
        var dto = context.CurrentForm;
        Log.Information("SendEmailAction Event: {Event} Template: {Template} contract Id:{ContractId} Number:{CoNumber} Type:{TypeName}({TypeKey}) State:{StateName}({StateKey}) Owner:{OwnerName}",
            EventName, TemplateName ?? "", dto.Id, dto.Number, dto.TypeName, dto.TypeKey, dto.StateName, dto.StateKey, dto.OwnerName);
        // get event from notification repository:
        var nevent = Notification.GetEvent(EventName) as DalnetixEmailNotificationEvent;
        if (nevent == null)
        {
            Log.Error("SendEmailAction Event: " + EventName + " not found.");
            return Fail(dto);
        }
        // In child mode only the children are emailed, not the parent form. The result is reported
        // against the parent form.
        if (nevent.NotifyChildContracts)
        {
            // The same event object is reused for every child. Each call to SendEmailActionForForm
            // rebuilds To, Cc and Bcc, so recipients from one child do not carry over to the next.
            var childForms = EformService.GetChildForms(dto.Id);
            foreach (var childContract in childForms)
            {
                Log.Information(
                    "SendEmailAction for child contract Id:{ChildContractId} Number:{ChildContractNumber} Type:{ChildContractTypeName}({ChildContractTypeKey}) State:{ChildContractStateName}({ChildContractStateKey}) Owner:{ChildContractOwnerName}.",
                    childContract.Id, childContract.Number, childContract.TypeName, childContract.TypeKey,
                    childContract.StateName, childContract.StateKey, childContract.OwnerName);
                
                // Create a new FormProcess for the child contract
                var childProcess = ProcessFactory.CreateProcess(childContract, null, MachineHelper.StateModel);
                
                // Set the transition and state
                childProcess.FormState = Dalnetix.Contract.Service.Contract.ET.ContractStates.ET.First(x =>
                    x.Id == childContract.StateId);
                // A synthetic transition into the child's current state.
                // EvaluateStateMachineAndFindEmails and the transition-description placeholders
                // read it. It assumes the child's StateId matches an entry in ContractStates.ET,
                // because First throws otherwise.
                childProcess.CurrentTransition = new Dalnetix.StateMachine.DalnetixTransition(
                    Guid.Empty.ToString(),
                    new State("__START__"),
                    new State(childContract.StateId?.ToString(), false) { Description = childContract.StateName }, false);
                
                // Execute the email sending for the child contract
                if ((await SendEmailActionForForm(childProcess, nevent, childContract, ct)
                        .ConfigureAwait(false)).State == ResultState.Failed)
                {
                    // The first failing child stops the loop, and the remaining children get no
                    // email.
                    return Fail(dto);
                }
            }
            // Reached only when every child succeeded, or when there are no children at all.
            return Done(dto);
        }
        return await SendEmailActionForForm(context, nevent, dto, ct).ConfigureAwait(false);
    }

    async Task<IActionResult> SendEmailActionForForm(
        FormProcess context,
        DalnetixEmailNotificationEvent nevent,
        FormDto dto,
        CancellationToken ct = default)
    {
        // Recipient lists are replaced rather than appended to, so values left over from an
        // earlier use of the same event object are dropped.
        nevent.To = new List<EmailAddress>();
        CreateEmailAdressFromText(nevent.ExplicitTo)?.ForEach(x => nevent.To.Add(x));
        // Adds the users that the security evaluation finds for the form's type, owner and target
        // state.
        if (nevent.SendToStateMachineUsers)
        {
            (await EvaluateStateMachineAndFindEmails(context, dto).ConfigureAwait(false)).ForEach(x =>
                CreateEmailAdressFromText(x)?.ForEach(y => nevent.To.Add(y)));
        }

        if (nevent.SendToSupplier)
        {
            string email = GetSupplierEmail(dto);
            // A missing supplier or supplier email gives null, which CreateEmailAdressFromText
            // turns into an empty list, so nothing is added.
            CreateEmailAdressFromText(email).ForEach(x => nevent.To.Add(x));
        }

        // The group setting may hold either a group id or a group name. A string that parses as a
        // Guid is looked up by id; anything else is looked up by name.
        if (nevent.SendToUserGroup != null)
        {
            List<string> emails = new List<string>();
            Guid usergroupid;
            if (Guid.TryParse(nevent.SendToUserGroup, out usergroupid))
            {
                emails = SecurityService.GetUsersInGroup(usergroupid).Select(u => u.Email).ToList();
            }
            else
            {
                emails = SecurityService.GetUsersInGroup(nevent.SendToUserGroup).Select(u => u.Email).ToList();
            }

            emails.ForEach(x => CreateEmailAdressFromText(x).ForEach(y => nevent.To.Add(y)));
        }

        if (nevent.SendToOwner)
        {
            string x = dto.OwnerEmail;
            CreateEmailAdressFromText(x).ForEach(y => nevent.To.Add(y));
        }

        if (nevent.SendToOwnerManager)
        {
            string x = GetOwnerManagerEmail(dto);
            CreateEmailAdressFromText(x).ForEach(y => nevent.To.Add(y));
        }

        // Takes the values of the listed form fields, trims them, turns commas into semicolons and
        // drops duplicates. For example, "a@x, b@y" becomes "a@x; b@y" before the join. Entries
        // are not trimmed again after the split.
        if (nevent.SendToContractFields.Any())
        {
            string t = string
                .Join(";", dto.Values.ToList().FindAll(c => nevent.SendToContractFields.Any(cc => cc == c.Key))
                    .Where(c => !string.IsNullOrEmpty(c.Value?.Trim())).Select(c => c.Value?.Trim().Replace(",", ";"))
                    .Distinct().ToList());
            CreateEmailAdressFromText(t).ForEach(x => nevent.To.Add(x));
        }

        // Only field values that parse as a Guid are used as person ids. Each person can yield
        // several workplaces, and each workplace adds its work email.
        if (nevent.SendToPersonFromDatabase.Any())
        {
            (dto.Values.ToList().FindAll(c => nevent.SendToPersonFromDatabase.Any(cc => cc == c.Key))
                .Where(c => !string.IsNullOrEmpty(c.Value) && Guid.TryParse(c.Value, out _))
                .SelectMany(c => WorkplaceDao.PersonFindWithWorkplace(new Guid(c.Value)))
                .Select(w => w?.Address?.EmailWork)
                .Distinct().ToList()).ForEach(x => CreateEmailAdressFromText(x).ForEach(y => nevent.To.Add(y)));
        }

        if (nevent.SendToTargetsFromDatabase.Any())
        {
            // A field value may hold a list of targets. Persons and institutions are mapped to a
            // provider type, and any other target type maps to null, which makes
            // GetPersonOrInstitutionEmail return null.
            dto.Values.ToList().FindAll(v => nevent.SendToTargetsFromDatabase.Any(cc => cc == v.Key))
                .Where(c => !string.IsNullOrEmpty(c.Value))
                .SelectMany(c => TargetFromDatabaseHelper.CreateTargetFromDatabaseListFromValue(c.Value))
                .Select(target =>
                {
                    Guid id = target.Id;
                    ProviderType? targettype = target.TargetType switch
                    {
                        TargetTypeEnum.Person => ProviderType.Person,
                        TargetTypeEnum.Institution => ProviderType.Institution,
                        _ => null
                    };
                    return GetPersonOrInstitutionEmail(id, targettype);
                })
                .Distinct()
                .ToList()
                .ForEach(x => CreateEmailAdressFromText(x).ForEach(m => nevent.To.Add(m)));
        }

        // Cc draws on fewer sources than To: explicit text, a user group, the owner, state-machine
        // users, the supplier and the owner's manager. Duplicates between lists or sources are not
        // removed.
        nevent.Cc = new List<EmailAddress>();
        CreateEmailAdressFromText(nevent.ExplicitCC)?.ForEach(x => nevent.Cc.Add(x));
        if (nevent.CCUserGroup != null)
        {
            List<string> emails = new List<string>();
            Guid usergroupid;
            if (Guid.TryParse(nevent.CCUserGroup, out usergroupid))
            {
                emails = SecurityService.GetUsersInGroup(usergroupid).Select(u => u.Email).ToList();
            }
            else
            {
                emails = SecurityService.GetUsersInGroup(nevent.CCUserGroup).Select(u => u.Email).ToList();
            }

            emails.ForEach(x => CreateEmailAdressFromText(x).ForEach(y => nevent.Cc.Add(y)));
        }

        if (nevent.CCOwner)
        {
            string x = dto.OwnerEmail;
            CreateEmailAdressFromText(x)?.ForEach(y => nevent.Cc.Add(y));
        }

        // A second security evaluation runs when both To and Cc use state-machine users; the
        // results are not cached between calls.
        if (nevent.CCStateMachineUsers)
        {
            (await EvaluateStateMachineAndFindEmails(context, dto).ConfigureAwait(false)).ForEach(x =>
                CreateEmailAdressFromText(x)?.ForEach(y => nevent.Cc.Add(y)));
        }

        if (nevent.CCSupplier)
        {
            string email = GetSupplierEmail(dto);
            CreateEmailAdressFromText(email)?.ForEach(x => nevent.Cc.Add(x));
        }

        if (nevent.CCOwnerManager)
        {
            string x = GetOwnerManagerEmail(dto);
            CreateEmailAdressFromText(x)?.ForEach(y => nevent.Cc.Add(y));
        }

        // Bcc is filled from the same sources as Cc.
        nevent.Bcc = new List<EmailAddress>();
        CreateEmailAdressFromText(nevent.ExplicitBcc)?.ForEach(x => nevent.Bcc.Add(x));
        if (nevent.BccUserGroup != null)
        {
            List<string> emails = new List<string>();
            Guid usergroupid;
            if (Guid.TryParse(nevent.BccUserGroup, out usergroupid))
            {
                emails = SecurityService.GetUsersInGroup(usergroupid).Select(u => u.Email).ToList();
            }
            else
            {
                emails = SecurityService.GetUsersInGroup(nevent.BccUserGroup).Select(u => u.Email).ToList();
            }

            emails.ForEach(x => CreateEmailAdressFromText(x).ForEach(y => nevent.Bcc.Add(y)));
        }

        if (nevent.BccOwner)
        {
            string x = dto.OwnerEmail;
            CreateEmailAdressFromText(x)?.ForEach(y => nevent.Bcc.Add(y));
        }

        if (nevent.BccStateMachineUsers)
        {
            (await EvaluateStateMachineAndFindEmails(context, dto).ConfigureAwait(false)).ForEach(x =>
                CreateEmailAdressFromText(x)?.ForEach(y => nevent.Bcc.Add(y)));
        }

        if (nevent.BccSupplier)
        {
            string email = GetSupplierEmail(dto);
            CreateEmailAdressFromText(email)?.ForEach(x => nevent.Bcc.Add(x));
        }

        if (nevent.BccOwnerManager)
        {
            string x = GetOwnerManagerEmail(dto);
            CreateEmailAdressFromText(x)?.ForEach(y => nevent.Bcc.Add(y));
        }

        #region nevent completion

        // Holds the form, the output data the template fills from, the attachments and the
        // processing info given to the notification service.
        DalnetixNotificationDataContextSendEmailAction emailnotificationdatacontext =
            new DalnetixNotificationDataContextSendEmailAction();
        emailnotificationdatacontext.Dto = dto;

        FormValueProcessorContext formValueProcessorContext = new FormValueProcessorContext();
        // The processor is chosen by form type; the null-forgiving operator assumes the factory
        // always returns one.
        IFormValueProcessor formValueProcessor = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor);
        formValueProcessorContext.LoadPrintPlaceholders = true;

        // The template id is looked up from the event's own template, before the TemplateName
        // override further down changes it.
        var template = TemplateManager.GetTemplate(nevent.Template);
        formValueProcessorContext.TryAdd("EmailTemplateId", template?.Id);
        formValueProcessor!.PrepareForNotification(dto, formValueProcessorContext);

        // Server-side values take precedence. A WinClient value is added only when the placeholder
        // is missing, and a conflicting value is only logged as a warning.
        foreach (PlaceholderValueWithReplace value in WinClientPlaceholderValues)
        {
            string strvalue = value.FormatedValue();
            if (!formValueProcessorContext.TryGetValue(value.Placeholder, out object _))
            {
                formValueProcessorContext.Add(value.Placeholder, strvalue);
                Log.Debug("Using WinClient placeholder: '{Placeholder}' Value:'{Value}'", value.Placeholder,
                    strvalue);
            }
            else if (strvalue != formValueProcessorContext[value.Placeholder] as string)
            {
                Log.Warning(
                    "Different values for print template placeholder '{Placeholder}': Server '{ServerValue}' Winclient:'{WinclientValue}'",
                    value.Placeholder, formValueProcessorContext[value.Placeholder], strvalue);
            }
        }

        // Written first, so a processor or process output key with the same name overwrites these
        // descriptions.
        emailnotificationdatacontext.OutputData["CurrentTransitionToDescription"] =
            context?.CurrentTransition?.To?.Description;
        emailnotificationdatacontext.OutputData["CurrentTransitionFromDescription"] =
            context?.CurrentTransition?.From?.Description;

        foreach (string key in formValueProcessorContext.Keys)
        {
            emailnotificationdatacontext.OutputData[key] = formValueProcessorContext[key];
        }

        // Process output data is copied after the processor values and overwrites them on equal
        // keys.
        foreach (KeyValuePair<string, object> keyValuePair in context.OutputData)
        {
            emailnotificationdatacontext.OutputData[keyValuePair.Key] = keyValuePair.Value;
        }

        // Each contract template is printed and saved as a new attachment on the form before the
        // mail is sent. This happens even when no recipients are found later and no email goes
        // out.
        if (nevent.ContractTemplates?.Count > 0)
        {
            foreach (string templateName in nevent.ContractTemplates)
            {
                Welvolor.Templates.IDocument doc = Print(context, dto, out _, out _, templateName);
                // The file name gets a .pdf extension. For example "Offer" or "Offer.docx" both
                // become "Offer.pdf".
                string attachmentname = formValueProcessor.GenerateAttchName(dto, templateName);
                var attdto = new AttachmentDto()
                {
                    Name = attachmentname,
                    Data = (byte[])doc.Data,
                    FileName = Path.ChangeExtension(attachmentname, ".pdf")
                };
                var fileattachment = EformService
                    .SaveAttachment(null, dto.Id, attdto.Name, attdto.Data, attdto.FileName);
                // Only attachments that were stored with binary data are added to the email, using
                // the printed bytes directly.
                if (fileattachment != null && fileattachment.BinaryDataId.HasValue)
                {
                    emailnotificationdatacontext.Attachments.Add(new Welvolor.Notification.Dto.AttachmentDto()
                    {
                        Id = fileattachment?.BinaryDataId?.ToString(),
                        ContentType = AttachmentExt.GetMimeTypeForFileExtension(fileattachment.FileName),
                        Name = fileattachment.FileName,
                        Data = (byte[])doc.Data
                    });
                }
            }
        }

        // Copied after all other sources, so these values win on any shared key.
        foreach (KeyValuePair<string, string> keyValuePair in AdditionalOutputData)
        {
            emailnotificationdatacontext.OutputData[keyValuePair.Key] = keyValuePair.Value;
        }

        if (ExtraAttachmentBinaryDataIds.Count > 0)
        {
            // Stored data may be bzip-compressed; it is unpacked only when the check recognises
            // it, otherwise it is sent as stored.
            var binaryDatas = BinaryDataDao.SearchByIds(ExtraAttachmentBinaryDataIds);
            foreach (BinaryData binaryData in binaryDatas)
            {
                emailnotificationdatacontext.Attachments.Add(new Welvolor.Notification.Dto.AttachmentDto()
                {
                    Id = binaryData.Id.ToString(),
                    ContentType = AttachmentExt.GetMimeTypeForFileExtension(binaryData.FileName),
                    Name = binaryData.FileName
                    , Data = Welvolor.Helper.Compression.ZipHelper.IsBzip(binaryData.CompressedData)
                        ? Welvolor.Helper.Compression.ZipHelper.Decompress(binaryData.CompressedData)
                        : binaryData.CompressedData
                });
            }
        }

        // Attachments are matched by binary data id as a string, so a printed template saved above
        // is not attached twice when the form's attachments are added.
        if (nevent.AttachAllAttachments)
        {
            // WinClient ids replace the form's attachments as the source; the form's attachments
            // are used only when the WinClient list is empty.
            if (WinClientAttachmentBinaryDataIds.Any())
            {
                var binaryDatas = BinaryDataDao.SearchByIds(WinClientAttachmentBinaryDataIds);
                foreach (BinaryData binaryData in binaryDatas)
                {
                    if (emailnotificationdatacontext.Attachments.All(a =>
                            a.Id != binaryData.Id.ToString()))
                    {
                        emailnotificationdatacontext.Attachments.Add(new Welvolor.Notification.Dto.AttachmentDto()
                        {
                            Id = binaryData.Id.ToString(),
                            ContentType = AttachmentExt.GetMimeTypeForFileExtension(binaryData.FileName),
                            Name = binaryData.FileName,
                            Data = Welvolor.Helper.Compression.ZipHelper.IsBzip(binaryData.CompressedData)
                                ? Welvolor.Helper.Compression.ZipHelper.Decompress(binaryData.CompressedData)
                                : binaryData.CompressedData
                        });
                    }
                }
            }
            else
            {
                foreach (AttachmentDto attdto in EformService.FindAttachments(dto.Id))
                {
                    if (emailnotificationdatacontext.Attachments.All(a =>
                            a.Id != attdto.BinaryDataId.ToString()))
                    {
                        emailnotificationdatacontext.Attachments.Add(new Welvolor.Notification.Dto.AttachmentDto()
                        {
                            Id = attdto.BinaryDataId.ToString(),
                            ContentType = AttachmentExt.GetMimeTypeForFileExtension(attdto.FileName),
                            Name = attdto.FileName,
                            Data = attdto.Data
                        });
                    }
                }
            }
        }

        // Changed only after the template id placeholder was computed, so the override does not
        // affect EmailTemplateId.
        if (!string.IsNullOrEmpty(TemplateName))
        {
            nevent.Template = TemplateName;
        }

        // The resolved recipients are recorded before the environment overrides below, so a mail
        // redirected on staging or development still shows who it was meant for.
        emailnotificationdatacontext.OutputData["IntendedTo"] =
            string.Join(';', nevent.To.Where(x => !string.IsNullOrEmpty(x.Address)).Select(x => x.Address));
        emailnotificationdatacontext.OutputData["IntendedCc"] =
            string.Join(';', nevent.Cc.Where(x => !string.IsNullOrEmpty(x.Address)).Select(x => x.Address));
        emailnotificationdatacontext.OutputData["IntendedBcc"] =
            string.Join(';', nevent.Bcc.Where(x => !string.IsNullOrEmpty(x.Address)).Select(x => x.Address));
        // On staging all real recipients are dropped and the mail goes only to the event's test
        // address.
        if (AppConfiguration.IsStaging)
        {
            nevent.Cc = new List<EmailAddress>();
            nevent.Bcc = new List<EmailAddress>();
            nevent.To = new List<EmailAddress>();
            CreateEmailAdressFromText(nevent.TestSendTo)?.ForEach(x => nevent.To.Add(x));
        }

        // Runs after the staging block, so if both flags are set the development address wins.
        if (AppConfiguration.IsDevelopment)
        {
            nevent.Cc = new List<EmailAddress>();
            nevent.Bcc = new List<EmailAddress>();
            nevent.To = new List<EmailAddress>();
            CreateEmailAdressFromText(nevent.DevelopmentSendTo)?.ForEach(x => nevent.To.Add(x));
        }

        emailnotificationdatacontext.ProcessingInfo = new DalnetixProcessingInfo
        {
            XSLTParameters = new Dictionary<string, object>
            {
                { "EnvironmentName", AppConfiguration.EnvironmentName }
            }
        };
        // With no recipients at all the action still succeeds; it only logs and skips sending.
        if (nevent.To.Count == 0 && nevent.Cc.Count == 0 && nevent.Bcc.Count == 0)
        {
            Log.Information("No email recipients resolved for email notification {NeventId}, no email sent", nevent.Id);
            return Done(dto);

        }

        Log.Information("Sending emails To:'{Join}' CC:'{S}' BCC:'{Join1}'",
            string.Join(";", nevent.To.Select(ea => ea.Address)),
            string.Join(";", nevent.Cc.Select(ea => ea.Address)), string.Join(';', nevent.Bcc.Select(ea => ea.Address)));
        foreach (Welvolor.Notification.Dto.AttachmentDto attachment in emailnotificationdatacontext.Attachments)
        {
            Log.Information("Email attachment: '{Name}' '{Type}' '{Id}' '{Size}'", attachment.Name,
                attachment.ContentType, attachment.Id, attachment.Data?.Length);
        }

        // The notification service receives the event with its final recipient lists and template,
        // together with the data context built above.
        Notification.Notify(nevent, emailnotificationdatacontext);

        #endregion
        return Done(dto);
    }

    /// <summary>
    /// Asks the security service which users have notification rights on this form's type, owner
    /// and target state, then maps those user ids to employee emails.
    /// </summary>
    async Task<List<string>> EvaluateStateMachineAndFindEmails(FormProcess context, FormDto dto)
    {
        Guid contracttype = dto.TypeId;
        Guid owner = dto.OwnerId;
        // The target state comes from the transition's To id, which must be a Guid string; new
        // Guid throws for null or any other text.
        Guid state = new Guid(context.CurrentTransition.To.Id);

        DataOwnersEvaluationContext evalctx = DataOwnersEvaluationContext.EformsNotificationRights().WithOwner(owner);
        evalctx.WithType(contracttype).WithState(state);

        await SecurityService.EvaluateDataOwners(evalctx).ConfigureAwait(false);
        // Only the first evaluation result is used; First throws if the evaluation produced none.
        var datainfo = evalctx.Infos.First();

        // All employees are fetched with an empty filter and matched against the evaluated user
        // ids in memory. Emails are de-duplicated.
        List<string> toemail = ManageOrgStructureService.FindEmployees(new OrgSearchFilterDto())
            .Where(u => datainfo.Users.Any(d => d == u.UserId)).Select(u => u.Email).Distinct().ToList();
        Log.Information(
            "StateMachineUsers: '{Join}' for type:{TypeKey} state:{ToDescription} owner:{OwnerName} contract Id:{Id}",
            string.Join(';', toemail), dto.TypeKey, context.CurrentTransition.To.Description, dto.OwnerName, dto.Id);
        return toemail;
    }

    /// <summary>
    /// Finds a single address for the form's person by fallback. It tries the form's EMAIL field
    /// first, then the person's work email, then the home email, then the organisation-structure
    /// employee. The person's print name is used as the display name.
    /// </summary>
    EmailAddress GetRecepient(FormDto dto)
    {
        var processor = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor);
        FormFieldValueDto email = processor.Translate(dto, "EMAIL")?.FirstOrDefault();

        string address = email?.Value;
        if (string.IsNullOrEmpty(address))
        {
            address = dto.Person?.Address?.EmailWork;
        }

        if (string.IsNullOrEmpty(address))
        {
            address = dto.Person?.Address?.EmailHome;
        }

        if (string.IsNullOrEmpty(address) && dto.Person != null)
        {
            // Reached only when the form has a person and every earlier source was empty.
            address = ManageOrgStructureService.GetEmployee(null, null, dto.Person?.Id, false).Email;
        }

        return EmailAddress.Create(dto.Person?.PrintName, address);
    }


    /// <summary>
    /// Splits on semicolons only, dropping empty pieces. For example "a@x;;b@y" gives two
    /// addresses. A null input gives an empty list, never null.
    /// </summary>
    List<EmailAddress> CreateEmailAdressFromText(string email)
    {
        if (email == null)
        {
            return new List<EmailAddress>();
        }

        var emails = email.Split(';', StringSplitOptions.RemoveEmptyEntries);

        List<EmailAddress> emailAddres = new List<EmailAddress>();
        foreach (var x in emails)
        {
            // Each piece is passed to EmailAddress.Create as it is, without trimming.
            emailAddres.Add(EmailAddress.Create(x));
        }

        return emailAddres;
    }

    string GetSupplierEmail(FormDto dto)
    {
        // A form without a supplier id yields no supplier email.
        if (!dto.SupplierId.HasValue) return null;
        return GetPersonOrInstitutionEmail(dto.SupplierId.Value, dto.SupplierType);
    }

    /// <summary>
    /// A null result means no email is known. An Institution or Person id that is not found
    /// returns null.
    /// </summary>
    string GetPersonOrInstitutionEmail(Guid id, ProviderType? type)
    {
        // A null or unrecognised type falls through every branch and returns null.
        if (type == ProviderType.Institution)
        {
            Institution institution = InstitutionDao.Find(id);
            return institution?.Address?.EmailWork;
        }

        if (type == ProviderType.Person)
        {
            Person person = PersonDao.Find(id);
            if (person != null)
            {
                var workplaces = person.Workplaces;
                if (workplaces != null && workplaces.Count > 0)
                {
                    // Načítam najprimárnejšie pracovisko (ktoré má atribúť Primary)
                    var primaryWorkplace = workplaces.OrderByDescending(w => w.Primary).FirstOrDefault();
                    // A person without workplaces gives null. When no workplace is primary, the
                    // first workplace in the list is used.
                    return primaryWorkplace?.Address?.EmailWork;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Goes from the owner's user to that user's person, then to the manager's person, then to the
    /// manager's user email. A missing link at any step yields null.
    /// </summary>
    string GetOwnerManagerEmail(FormDto dto)
    {
        Dalnetix.Security.Service.Contract.DTO.UserDto user = SecurityService.GetUser(dto.OwnerId);
        if (user != null)
        {
            Guid? manager = RepManagerRelationDao.FindManager(user.PersonId);
            if (manager.HasValue)
            {
                return SecurityService.GetUserByPersonId(manager.Value)?.Email;
            }
        }

        return null;
    }
}
