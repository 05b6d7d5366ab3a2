/*
 * Emails a shared presentation to at most twenty customers, guiding the caller through several
 * steps before anything is sent. ExecuteCommandAsync validates the sender and every target, may
 * return SELECTEMAIL, CONFIRM or SELECT_TEMPLATE actions, then picks a processing type and calls
 * Notify once per target. Notify uses GetContactInformation to load the target and set the
 * recipients on one shared notification event, and PrepareForNotification to build the template
 * data wrapper. For normal sends it also creates an activity, tracked link files and a share
 * record before passing the event to the notification service. GetEmail decides which of a
 * customer's home and work addresses are used, and ResolveUrlPlaceholders fills customer and user
 * values into link URLs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core;
using PRIVONOR.Core.Command;
using Dalnetix.ActivityCR.Service.CLM;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Commands;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto;
using Dalnetix.ActivityCR.Service.Notification;
using Dalnetix.ActivityCR.Service.Queries;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Common.Service.Contract.Proxy;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.Notification;
using Dalnetix.Notification.Email;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Templates.Tag;
using Dalnetix.Validation.Service.Contract;
using Welvolor.Notification;
using Welvolor.Templates;
using Serilog;

namespace Dalnetix.ActivityCR.Service.Commands
{
    public partial class NotifyShareCommandHandler :
        ICommandHandler<NotifyAndShareMediaCommand, NotifyShareMediaCommandResult>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<NotifyShareCommandHandler>();

        private readonly ISecurityService _securityService;
        private readonly IAuditService _auditService;
        private readonly INotification _notification;
        private readonly IManageCLMService _clmService;
        private readonly IPresentationActionFactory _presentationActionFactory;
        private readonly ISupportShortUrlProxy _supportShortUrlProxy;
        private readonly IManageActivityService _activityService;
        private readonly TagEngine _tagEngine;
        private readonly ITemplateManager _templateManager;
        private readonly IMaintainDynamicValuesService _dfService;
        /// <summary>
        /// Optional and null by default; it is only called when the command asks for a landing
        /// site.
        /// </summary>
        private readonly ILandingSiteService _landingSiteService;
        /// <summary>
        /// Optional and null by default; it is only called on the normal send path when no landing
        /// site is requested.
        /// </summary>
        private readonly ICLMShareService _clmShareService;
        /// <summary>
        /// Optional and null by default; its only use below is through a null-conditional call.
        /// </summary>
        private readonly IClmVersionService _clmVersionService;
        /// <summary>
        /// Dynamic-value item keys searched for person recipients in PrepareForNotification. It
        /// defaults to one key and is replaced as a whole by the constructor's profiles argument.
        /// </summary>
        private IList<string> _includedProfilesKeys { get; set; } = new List<string> { "PERSONDETAIL" };

        public NotifyShareCommandHandler(ISecurityService ss, IAuditService auditService, 
            IManageCLMService clmService, IPresentationActionFactory presentationActionFactory,
            ISupportShortUrlProxy supportShortUrlProxy, INotification notification,
            IManageActivityService activityService,
            TagEngine te, ITemplateManager templateManager,
            IMaintainDynamicValuesService dfservice,
            IList<string>? profiles = null, ILandingSiteService landingSiteService = null, ICLMShareService clmShareService = null, IClmVersionService clmVersionService = null)
        {
            _clmVersionService = clmVersionService;
            _securityService = ss;
            _auditService = auditService;
            _clmService = clmService;
            _presentationActionFactory = presentationActionFactory;
            _supportShortUrlProxy = supportShortUrlProxy;
            _notification = notification;
            _activityService = activityService;
            _tagEngine = te;
            _templateManager = templateManager;
            // A null profiles argument keeps the default key list. Any non-null list replaces it,
            // and an empty list means no profile searches run.
            if (profiles != null)
            {
                _includedProfilesKeys = profiles;
            }
            _dfService = dfservice;
            _landingSiteService = landingSiteService;
            _clmShareService = clmShareService;
        }

        /// <summary>
        /// Runs one step of the share dialogue. Each call reads the command's flags and
        /// confirmation keys, then either returns a user action for the next step or performs the
        /// send. Checks run in this order: target limit, validation, optional address selection,
        /// confirmation, processing type, template selection, then per-target notification.
        /// </summary>
        public async Task<NotifyShareMediaCommandResult> ExecuteCommandAsync(
            NotifyAndShareMediaCommand cmd, CancellationToken cancellationToken = new CancellationToken())
        {
            // More than 20 targets fails at once, before any user or customer lookup; exactly 20
            // is still accepted.
            if (cmd.Targets.Count > 20)
            {
                return new NotifyShareMediaCommandResult()
                {
                    IsOk = false, Result = StateMachineActionResult.Failed,
                    Messages = new List<string> { string.Format(Resource.Localize(() => Dalnetix.Resources.SR.Messages.err_ActOverLimit))}
                };
            }
            
            var curempl = _securityService.CurrentUser;
            var msgs = new List<string>();
            var validationOk = ValidateUser(curempl, msgs);
            // The same literal is used below as the tag search key for templates, so the two
            // values must stay in step.
            var eventName = "ClmShareClientEmail";

            // This single event object is reused for every target. GetContactInformation
            // overwrites its To, Bcc and ReplyTo lists for each target, and Notify writes its
            // ActivityId and may have its Template set below.
            var nevent = _notification.GetEvent(eventName) as DalnetixEmailNotificationEvent;
            foreach (var target in cmd.Targets)
            {
                // The non-short-circuit &= calls ValidateCustomer for every target even after one
                // has failed. As a result, msgs collects a message for each failing customer, not
                // only the first.
                validationOk &= ValidateCustomer(target, msgs, cmd.EmailsToSendTo);
            }
            
            if (!validationOk)
            {
                return new NotifyShareMediaCommandResult() { IsOk = false, Messages = msgs };
            }

            var emails = new List<ClmEmailsDto>();
            // In the address selection step, a target adds entries only when both its home and
            // work addresses are set, with home preselected. Example: one person with both
            // addresses and one with only a work address gives two entries, both for the first
            // person, plus a SELECTEMAIL action.
            if (cmd.CheckMultipleEmails)
            {
                foreach (var target in cmd.Targets)
                {
                    var isanonymization = false;
                    var customerInfo = _clmService.GetRecipient(target, out isanonymization);
                    string? emailHome = null;
                    string? emailWork = null;
                    if (customerInfo?.Person != null)
                    {
                        emailHome = customerInfo?.Person?.Address.EmailHome;
                        emailWork = customerInfo?.Person?.Address.EmailWork;
                        if (!string.IsNullOrEmpty(emailHome) && !string.IsNullOrEmpty(emailWork))
                        {
                            emails.Add(new ClmEmailsDto
                            {
                                Email = emailHome, SubjectId = target, SubjectName = customerInfo.Person.SortName,
                                SelectByDefault = true
                            });
                            emails.Add(new ClmEmailsDto
                            {
                                Email = emailWork, SubjectId = target, SubjectName = customerInfo.Person.SortName
                            });
                        }
                    }
                    else if (customerInfo?.Institution != null)
                    {
                        emailHome = customerInfo?.Institution?.Address.EmailHome;
                        emailWork = customerInfo?.Institution?.Address.EmailWork;
                        if (!string.IsNullOrEmpty(emailHome) && !string.IsNullOrEmpty(emailWork))
                        {
                            emails.Add(new ClmEmailsDto
                            {
                                Email = emailHome, SubjectId = target, SubjectName = customerInfo.Institution.SortName,
                                SelectByDefault = true
                            });
                            emails.Add(new ClmEmailsDto
                            {
                                Email = emailWork, SubjectId = target, SubjectName = customerInfo.Institution.SortName
                            });
                        }
                    }
                }

                // When no target has two addresses the list stays empty, and the same call goes on
                // to the confirmation step.
                if (emails.Any())
                {
                    var selectEmail = new UserAction("SELECTEMAIL", Guid.Empty);
                    return new NotifyShareMediaCommandResult()
                    {
                        Result = StateMachineActionResult.UserActionRequired, Emails = emails, Actions = { selectEmail }
                    };
                }
            }

            // A first pass with no confirmation key and no preview flag stops here. It returns a
            // CONFIRM action carrying the presentation name, sender, joined recipient list and the
            // user's reply address.
            if (!cmd.HasConfirmationKey("EDIT_REQUESTED") && !cmd.Preview &&
                !cmd.HasConfirmationKey("PREVIEWED") && !cmd.HasConfirmationKey("CONFIRMED"))
            {
                var fileName = _clmService.GetClm(cmd.PresentationId).Name;
                var first = true;
                var recipients = new StringBuilder();
                EmailAddress? senderEmail = null;
                EmailAddress? userEmail = null;
                foreach (var target in cmd.Targets)
                {
                    // Called here only to read the addresses. It also rewrites the shared event's
                    // recipient lists, which Notify does again for each target later.
                    var (_, listOfEmails, emailFrom, _, reply) = GetContactInformation(target, nevent, curempl, cmd.EmailsToSendTo);
                    // The sender and user addresses are overwritten for each target, so the values
                    // from the last target are the ones returned.
                    userEmail = reply.First();
                    senderEmail = emailFrom;
                    foreach (var email in listOfEmails)
                    {
                        // Addresses from all targets are joined with ';' and no trailing
                        // separator. Example: target A with one address and target B with two
                        // gives "a1;b1;b2".
                        if (!first)
                        {
                            recipients.Append(";");
                        }
                        else
                        {
                            first = false;
                        }
                        recipients.Append(email.Address);
                    }
                }

                var confirm = new UserAction("CONFIRM", Guid.Empty);
                confirm.Data["FILE_NAME"] = fileName;
                confirm.Data["SENDER_EMAIL"] = senderEmail?.Address;
                confirm.Data["RECIPIENT_EMAIL"] = recipients.ToString();
                confirm.Data["USER_EMAIL"] = userEmail?.Address;
                return new NotifyShareMediaCommandResult()
                {
                    Result = StateMachineActionResult.UserActionRequired, Actions = { confirm }
                };
            }

            // Processing type rules: no flag gives Normal, and the Preview flag alone gives
            // Preview. EDIT_REQUESTED gives Edit whatever the Preview flag is, and Preview
            // together with a supplied Template gives Final. Example: Preview true, Template set
            // and no EDIT_REQUESTED ends as Final.
            var prctype = ProcessingType.Normal;
            if (cmd.Preview)
            {
                prctype = ProcessingType.Preview;
            }

            if (cmd.HasConfirmationKey("EDIT_REQUESTED"))
            {
                prctype = ProcessingType.Edit;
            }else if (cmd.Template != null && cmd.Preview)
            {
                prctype = ProcessingType.Final;
            }

            Guid? selectedTemplateId = null;
            // Template choice runs only when the command asks for it. Templates are found by tag
            // search on the event name and the presentation id.
            if (cmd.SelectTemplate)
            {
                var tags = _tagEngine.Search("ClmShareClientEmail", cmd.PresentationId.ToString()).ToList();
                if (tags.Count > 1)
                {
                    if (cmd.SelectedTemplateId != null)
                    {
                        // The event template is set from the chosen id before that id is checked
                        // against the tags found.
                        if (nevent != null)
                        {
                            nevent.Template = _templateManager.GetTemplate(cmd.SelectedTemplateId.ToString()).Name;
                        }
                        // selectedTemplateId stays null unless the chosen id matches one of the
                        // tags. A null value sends the user back to template selection below.
                        var tag = tags.FirstOrDefault(x => x.AsGuid() == cmd.SelectedTemplateId);
                        selectedTemplateId = tag?.AsGuid();
                    }
                    if (selectedTemplateId == null)
                    {
                        Log.Warning("Find multiple print templates...");
                        var result = new NotifyShareMediaCommandResult
                        {
                            Result = StateMachineActionResult.UserActionRequired,
                            Templates = new List<SelectListItemWithValidDto>()
                        };
                        // Each tag becomes a list item: its text is the tag name and its value is
                        // the id of the template loaded through that tag.
                        foreach (var tag in tags)
                        {
                            var template = _templateManager.GetTemplate(tag.Id);
                            result.Templates.Add(new SelectListItemWithValidDto
                            {
                                Text = tag.Name,
                                Value = template.Id
                            });
                        }

                        var a = new UserAction("SELECT_TEMPLATE", Guid.Empty);
                        result.Actions.Add(a);
                        return result;
                    }
                }
                else if (tags.Count == 1)
                {
                    // A single tag is used directly, without asking the user.
                    if (nevent != null)
                    {
                        nevent.Template = _templateManager.GetTemplate(tags.First().Id).Name;
                    }
                }
                else
                {
                    // With no tags, an explicitly chosen template id is still applied; otherwise
                    // the event keeps its configured template.
                    if (cmd.SelectedTemplateId != null && nevent != null)
                    {
                        nevent.Template = _templateManager.GetTemplate(cmd.SelectedTemplateId.ToString()).Name;
                    }
                }
            }

            // Null when the version service was not supplied or finds no published version. In
            // that case the audit data carries no version fields.
            var ClmVersionRef =  _clmVersionService?.GetPublished(cmd.PresentationId);
          
            // Each target gets its own Notify call with urlonly and crc false. Preview and Edit
            // return after the first target, while Normal and Final go on to all targets.
            foreach (var target in cmd.Targets)
            {
                var dataWrapper = await Notify(target, nevent, curempl, prctype, cmd.Template, cmd.PresentationId, cmd.UrlBuilder,
                    cmd.EmailsToSendTo, cmd.AuditInfo, cmd.IsLandingSite, false, false).ConfigureAwait(false);

                // Normal sends write one audit entry per target. ActivityId is read from the
                // event, where Notify stored the activity it created for this target.
                if (prctype == ProcessingType.Normal)
                {
                    var data = new Dictionary<string, object>
                    {
                        { "PresentationId", cmd.PresentationId }, { "CustomerId", target },
                        { "ActivityId", nevent?.ActivityId }
                    };

                    if (ClmVersionRef != null)
                    {
                        data["VersionId"] = ClmVersionRef.Id;
                       data["Version"] = ClmVersionRef.Version;
                    }
                    // The command's user id takes priority, and the current security user is the
                    // fallback.
                    _auditService.Audit("CLM", "NotifyShare", data, cmd.UserId ?? _securityService.CurrentUser.Id);

                    if (nevent.ActivityId != null && dataWrapper != null)
                    {
                        var rl = new ResultLinkDto();
                        rl.Url = dataWrapper.Url;
                        rl.Name = dataWrapper.PresentationName;
                        var resultLinks = new List<ResultLinkDto>();
                        resultLinks.Add(rl);
                        _activityService.UpdateResultLink((Guid)nevent.ActivityId,resultLinks);
                    }
                }
                else if (prctype != ProcessingType.Final)
                {
                    // Only Preview and Edit reach this point. They return the rendered wrapper's
                    // template to the caller, while Final goes on to the next target.
                    if (dataWrapper == null)
                    {
                        throw new ArgumentNullException("No preview.");
                    }

                    UserAction? a;
                    // Any other non-default type falls back to the PREVIEW action.
                    if (prctype == ProcessingType.Preview){a=  new UserAction("PREVIEW", Guid.NewGuid());}else if (prctype == ProcessingType.Edit){a=new UserAction("EDIT", Guid.NewGuid());}else{a= new UserAction("PREVIEW", Guid.NewGuid());}
                    // IsEditable is copied from the event and tells the caller whether the edit
                    // step is offered.
                    var result = new NotifyShareMediaCommandResult(){IsOk = true, IsEditable = nevent.SupportsEdit, Result = StateMachineActionResult.Valid, Template = dataWrapper.Template};
                    if (a != null)
                    {
                        result.Actions = new List<UserAction>() { a };
                    }

                    return result;
                }
            }

            // Reached after all targets were processed in Normal or Final mode.
            return new NotifyShareMediaCommandResult() { IsOk = true };
        }

        /// <summary>
        /// Sends one target's notification. It fills the shared event's recipients, builds the data
        /// wrapper and applies preview or edit mode plus any edited body. For normal sends it
        /// records the activity, tracked links and share before handing the event and wrapper to
        /// the notification service. It returns the wrapper only for Preview and Edit, and null
        /// otherwise.
        /// </summary>
        private async Task<ShareMediaNofiticationWrapper> Notify(Guid target, EmailNotificationEvent nevent,
            UserDto curempl, ProcessingType prctype, IList<NotificationTemplatePartDto> template,Guid presentationid,
            IUrlBuilder urlBuilder, IList<ClmEmailsDto>? EmailsTo = null, GeoAuditInfoDto? auditInfo = null, bool isLandingSite = false, bool urlonly = true, bool crc = false)
        {
            // This must run first: PrepareForNotification reads the contact it returns, and the
            // nevent.To list it sets is what _notification.Notify sends to below.
            var (c, listOfEmails, emailFrom, bcc, reply) = GetContactInformation(target, nevent, curempl, EmailsTo);
            var dataWrapper = PrepareForNotification(curempl, c, presentationid, urlBuilder, isLandingSite: isLandingSite);
            dataWrapper.UserEmail = curempl.Email;
            dataWrapper.UserPhone = curempl.Phone;
            var preview = false;
            var edit = false;
            if (prctype == ProcessingType.Preview)
            {
                dataWrapper.SetProcessingType(ProcessingType.Preview);
                preview = true;
            }
            else if (prctype == ProcessingType.Edit)
            {
                dataWrapper.SetProcessingType(ProcessingType.Edit);
                // Edit mode copies every template part onto the wrapper so the user's edited parts
                // are the ones rendered.
                foreach (var t in template)
                {
                    dataWrapper.AddTemplatePart(t.Text, t.Type);
                }
                edit = true;
            }
           
            // Only the first Body part is used as the raw template, stored as UTF-8 bytes. Parts
            // of other types are not copied into ProcessingInfo here.
            if (template != null)
            {
                if (template.Any(x => x.Type == NotificationTemplatePartDto.PartType.Body))
                {
                    var body = template.First(x => x.Type == NotificationTemplatePartDto.PartType.Body).Text;
                    dataWrapper.ProcessingInfo.Template = System.Text.Encoding.UTF8.GetBytes(body);
                }
            }

            // Activity and file records are created only for this event type; any other event type
            // is sent without them.
            var ne = nevent as DalnetixEmailNotificationEvent;
            if (ne != null)
            {
                switch (prctype)
                {
                    case ProcessingType.Normal:
                        // A Normal send whose event has no activity type creates no activity,
                        // tracked links or share record.
                        if (string.IsNullOrEmpty(ne.ActivityType))
                        {
                            break;
                        }
                        // The activity type is looked up by key in the enumeration data. An
                        // unknown key throws, which aborts the whole command.
                        var actType = ActivityTypeDetails.ET.Data.FirstOrDefault(x => x.Key.Equals(ne.ActivityType));
                        if (actType == null)
                        {
                            throw new Exception("TypeDetail not found for key: " + ne.ActivityType + " !");
                        }
                        // This is the single target that PrepareForNotification added, person or
                        // institution.
                        var tar = dataWrapper.Targets.FirstOrDefault();
                        // Start and end are the same instant, and the range is one day.
                        var time = DateTime.Now.ToUtcKindWithConverter();
                        // A person target gets a person activity and an institution target an
                        // institution activity, based on the first target added by
                        // PrepareForNotification.
                        var res = AsyncHelpers.RunSync(()=> _activityService.UpdateActivityAsync(null, time, time, ActivityTimeRange.Day,
                            acttype: actType.Id,
                            subjectid: tar.Id,
                            subjecttype: tar.Type == Dalnetix.Notification.Target.TargetType.Person ? ActivityType.Person : ActivityType.Institution,
                            note: "", plannote: null, repid: null,
                            auditinfo: auditInfo));
                        Dictionary<string, string>? links = null;
                        if (res != null && res.Result == OperationResultDto.OpResult.OK)
                        {
                            // Tracked links are built from the stored template text. Each distinct
                            // captured URL gets an activity file whose resource is the URL with
                            // placeholders filled. The map keeps the raw URL as key and the
                            // GetTrackedUrl address as value.
                            var t1 = _templateManager.GetTemplate(nevent.Template);
                            if (t1 != null)
                            {
                                links = new Dictionary<string, string>();
                                var matches = UrlLinkRegex().Matches((string)t1.Data);
                                foreach (Match match in matches)
                                {
                                    var url = match.Groups["track"].Value;
                                    // A URL that appears more than once in the template is handled
                                    // once. A URL whose file creation fails is left out of the
                                    // map.
                                    if (!links.ContainsKey(url))
                                    {
                                        var resolveUrl = ResolveUrlPlaceholders(url, dataWrapper);
                                        var linkFile = _activityService.UpdateFile(new ActivityFileDto()
                                        {
                                            ActivityId = res.Id.Value,
                                            ClmPresentationId = presentationid,
                                            Status = ActivityFileDto.ActivityFileStatus.New, ResourceId = resolveUrl
                                        });
                                        if (linkFile.Result == OperationResultDto.OpResult.OK)
                                        {
                                            links[url] = urlBuilder.GetUrl("GetTrackedUrl", new { id = linkFile.Id.ToString() });

                                        }
                                    }
                                }

                                // The map is empty when the template has no tracked links.
                                dataWrapper.UrlLinks = links;
                            }
                            dataWrapper.ActivityId = res.Id;


                            // Stored on the shared event so ExecuteCommandAsync can audit it after
                            // Notify returns.
                            ne.ActivityId = res.Id;
                            // A landing site is fetched only when requested, and the tracked link
                            // map is passed along to it.
                            TokenResultDto? landingSite = isLandingSite ? await _landingSiteService.GetLandingSite(presentationid,
                                crc, _securityService.CurrentUser.Id, target, urlBuilder.GetUrl(""),
                                urlonly: urlonly, links: links, mediaShareType: MediaShareType.LANDING_SITE_EMAIL, cancellationToken: CancellationToken.None).ConfigureAwait(false): null;
                            // A second activity file holds the landing site URL, or a null
                            // resource when no landing site was made.
                            var res2 = _activityService.UpdateFile(new ActivityFileDto()
                            {
                                ActivityId = res.Id.Value,
                                ClmPresentationId = presentationid,
                                Status = ActivityFileDto.ActivityFileStatus.New,
                                ResourceId = landingSite?.Url
                            });

                            if (res2.Result == OperationResultDto.OpResult.OK)
                            {
                                // ActionUrl is the linked-file address for this activity, with an
                                // empty file name and a trailing empty redirect parameter.
                                dataWrapper.ActionUrl = urlBuilder.GetUrl("GetLinkedFile",
                                    new { activityId = res.Id, fileName = "" })+ "&redirect=";
                                // With a landing site, both Url and FileName are the landing site
                                // URL; without one they point to the new activity file.
                                dataWrapper.Url = landingSite == null? urlBuilder.GetUrl("GetActivityFile", new {id = res2.Id.ToString()}):landingSite.Url;
                                dataWrapper.FileName = landingSite == null? res2.Data.Url: landingSite.Url;
                                dataWrapper.PresentationName = res2.Data.Name;
                                // Share records are registered only for download-link emails,
                                // valid from today's UTC date with no end date. The tracked links
                                // are included when any exist.
                                if (!isLandingSite)
                                {
                                    if (links != null && links?.Count>0)
                                    {
                                        await _clmShareService.RegisterShare(target, presentationid,
                                                curempl.Id, res.Data.SubjectEmail, dataWrapper.Url, DateTime.UtcNow.Date, validTo: null, urls: links, mediaShareType: MediaShareType.DOWNLOAD_LINK_EMAIL, cancellationToken: CancellationToken.None)
                                            .ConfigureAwait(false);
                                    }
                                    else
                                    {
                                        await _clmShareService.RegisterShare(target, presentationid,
                                                curempl.Id, res.Data.SubjectEmail, dataWrapper.Url, DateTime.UtcNow.Date, validTo: null, mediaShareType: MediaShareType.DOWNLOAD_LINK_EMAIL, cancellationToken: CancellationToken.None)
                                            .ConfigureAwait(false);
                                    }
                                    

                                }
                            }
                            else
                            {
                               // Failures of the file step are logged, not thrown, and the email
                               // is still sent below.
                               Log.Error("ACTIVITY_FILE.NEW failed with errors: " +
                                                   string.Join(";", res2.ErrorMessages));
                            }
                        }
                        else
                        {
                            // A failed activity creation is logged, not thrown. The email is still
                            // sent, without tracked links or a share record.
                            Log.Error("ACTIVITY.NEW failed with errors: " + string.Join(";", res.ErrorMessages));
                        }
                        break;
                    case ProcessingType.Preview:
                    case ProcessingType.Edit:
                        // Preview and Edit create only a preview file, with no activity, share
                        // record or audit entry.
                        var fileResult = _activityService.UpdateFilePreview(new ActivityFileDto()
                        {
                            ClmPresentationId = presentationid,
                            Status = ActivityFileDto.ActivityFileStatus.New
                        });
                        if (fileResult.Result == OperationResultDto.OpResult.OK)
                        {
                            dataWrapper.Url = urlBuilder.GetUrl("GetActivityFile", new {id = fileResult.Id.ToString()});
                            dataWrapper.FileName = fileResult.Data.Url;
                            dataWrapper.PresentationName = fileResult.Data.Name;

                            var template1 = _templateManager.GetTemplate(nevent.Template);
                            // Preview links map each distinct captured URL straight to its
                            // placeholder-filled value, with no tracked redirect.
                            dataWrapper.UrlLinks = UrlLinkRegex().Matches((string)template1.Data)
                                .Select(m => m.Groups["track"].Value)
                                .Distinct()
                                .ToDictionary(t => t, t => ResolveUrlPlaceholders(t, dataWrapper));
                        }

                        break;
                }
               
            }

            // Called for every processing type, using the recipients set on the event for this
            // target.
            _notification.Notify(nevent, dataWrapper);
            // Only Preview and Edit hand the wrapper back; Normal and Final return null.
            if (preview)
            {
                return dataWrapper;
            }
            else if (edit)
            {
                return dataWrapper;
            }

            return null;
        }

        /// <summary>
        /// Loads the recipient and points the shared event at them. To holds the addresses chosen
        /// by GetEmail, and Bcc and ReplyTo hold the current user when they have an email. The
        /// returned emailFrom is the event's own From value, not the user's address. When the user
        /// has no email, ReplyTo is not replaced and keeps its earlier value.
        /// </summary>
        private (ContactInformationDto? c, List<EmailAddress> listOfEmails,
                    EmailAddress emailFrom, IList<EmailAddress> bcc, IList<EmailAddress> reply)
                GetContactInformation(Guid target, EmailNotificationEvent nevent, UserDto curempl, IList<ClmEmailsDto>? EmailsTo = null)
        {
            var isanonymization = false;
            var c = _clmService.GetRecipient(target, out isanonymization);
            var listOfEmails = GetEmail(c, EmailsTo);

            // A fresh list on each call keeps earlier targets' addresses out of this target's
            // email.
            nevent.To = new List<EmailAddress>();
            foreach (var email in listOfEmails)
            {
                nevent.To.Add(email);
            }
            EmailAddress? emailFrom = null;
            if (!string.IsNullOrEmpty(curempl.Email))
            {
                emailFrom = EmailAddress.Create(curempl.Name, curempl.Email);
            }

            nevent.Bcc = new List<EmailAddress>();
            if (emailFrom != null)
            {
                nevent.Bcc.Add(emailFrom);
            }

            if (emailFrom != null)
            {
                nevent.From = nevent.From;
                nevent.ReplyTo = new List<EmailAddress>();
                nevent.ReplyTo.Add(emailFrom);
            }

            return (c, listOfEmails, nevent.From, nevent.Bcc, nevent.ReplyTo);
        }

        /// <summary>
        /// Builds the template data for one recipient. Customer fields come from the person and
        /// fall back to empty strings, so an institution recipient gets empty first and last names
        /// and its print name as CustomerName. Exactly one Target is added: the person, or the
        /// institution when there is no person.
        /// </summary>
        private ShareMediaNofiticationWrapper PrepareForNotification(UserDto dto,
            ContactInformationDto customer, Guid presentationid,
            IUrlBuilder urlBuilder,
            bool isLandingSite = false)
        {
            ShareMediaNofiticationWrapper dataWrapper = new ShareMediaNofiticationWrapper();
            dataWrapper.UserName = dto.Name;
            dataWrapper.CustomerName = customer.Person?.PrintName ?? "";
            // CustomerEmail is always the work address, whichever address the email is actually
            // sent to.
            dataWrapper.CustomerEmail = customer.Person?.Address.EmailWork ?? "";
            dataWrapper.CustomerFirstName = customer.Person?.FirstName ?? "";
            dataWrapper.CustomerLastName = customer.Person?.LastName ?? "";
            dataWrapper.InstitutionName = customer.Person?.Institution?.Name ?? "";
            if (customer.Person == null)
            {
                dataWrapper.CustomerName = customer.Institution?.PrintName ?? "";
                dataWrapper.Targets.Add(new Dalnetix.Notification.Target
                {
                    Id = customer.Institution.Id, Type = Dalnetix.Notification.Target.TargetType.Institution
                });
            }
            else
            {
                dataWrapper.Targets.Add(new Dalnetix.Notification.Target
                    { Id = customer.Person.Id, Type = Dalnetix.Notification.Target.TargetType.Person });
            }

            // For shares without a landing site, the wrapper gets the hashed sharing URL plus the
            // presentation's name and manifest URL. Notify may later overwrite Url, FileName and
            // PresentationName.
            if (!isLandingSite)
            {
                var url = GetSharingInfoQueryHandler.Hash(dto.Id, customer.Id,
                    presentationid, urlBuilder, _clmService, _supportShortUrlProxy, _presentationActionFactory);
                dataWrapper.Url = url;

                var presentation = _clmService.GetClm(presentationid);
                dataWrapper.PresentationName = presentation.Name;
                dataWrapper.FileName = presentation.ManifestDto.Url;
            }

            var includedProfilesKeys = _includedProfilesKeys;

            // Profile values are gathered only for person recipients. Each search skips the rights
            // check and is limited to this person.
            if (customer.Person != null)
            {
                List<DFItemValueDto> profileDictionary = new List<DFItemValueDto>();
                foreach (var key in includedProfilesKeys)
                {
                    var searchFilter = new DFSearchFilterDto()
                    {
                        Type = GroupType.Person, DisableRightsCheck = true, ItemKey = key,
                        RelatedObjectId = customer.Person.Id
                    };
                    var result = _dfService.SearchItems(searchFilter);

                    result = result.Where(x => !_includedProfilesKeys.Any(k => x.Key.Contains(k))).ToList();

                    profileDictionary.AddRange(result);
                }

                dataWrapper.Profiles = new Dictionary<string, string>();
                // When two items share a key, the later one wins.
                foreach (var d in profileDictionary)
                {
                    if (dataWrapper.Profiles.ContainsKey(d.Key))
                    {
                        dataWrapper.Profiles[d.Key] = d.Value;
                    }
                    else
                    {
                        dataWrapper.Profiles.Add(d.Key, d.Value);
                    }
                }
            }

            return dataWrapper;
        }

        /// <summary>
        /// Chooses which of a customer's addresses to use. With an emailsTo list, home and work are
        /// each kept if the list names that address for this subject, with SubjectId matching the
        /// id or workplace, or null when there is no workplace. If none match, or no list is given,
        /// only one address is used: home if set, otherwise work. Example: a person with both
        /// addresses and a list naming only the work address gives just the work address; with no
        /// list it gives home.
        /// </summary>
        private List<EmailAddress> GetEmail(ContactInformationDto ciDto, IList<ClmEmailsDto>? emailsTo = null)
        {
            List<EmailAddress> ret = new List<EmailAddress>();
            Guid id;
            Guid? workplaceId;
            // Without a person or institution, the empty AddressDto and Guid.Empty id leave the
            // result as an empty list.
            AddressDto address = new AddressDto();
            id = new Guid();
            workplaceId = null;
            if (ciDto?.Person != null)
            {
                address = ciDto?.Person?.Address;
                id = ciDto.Person.Id;
                if (ciDto.Person.WorkplaceId != null)
                {
                    workplaceId = ciDto.Person.WorkplaceId;
                }
            }
            else if (ciDto?.Institution != null)
            {
                address = ciDto?.Institution.Address;
                id = ciDto.Institution.Id;
            }

            if (emailsTo != null && emailsTo.Any())
            {
                if (!string.IsNullOrEmpty(address.EmailHome) && emailsTo.Any(x =>
                        x.Email == address.EmailHome &&
                        ((x.SubjectId == id) ||
                         (x.SubjectId == null &&
                          workplaceId == null) || (x.SubjectId == workplaceId))))
                {
                    ret.Add(EmailAddress.Create(address.EmailHome));
                }
                if (!string.IsNullOrEmpty(address.EmailWork) && emailsTo.Any(x =>
                        x.Email == address.EmailWork &&
                        ( (x.SubjectId == id) || (x.SubjectId == null && workplaceId == null) ||  (x.SubjectId == workplaceId))))
                {
                    ret.Add(EmailAddress.Create(address.EmailWork));
                }

                if (ret.Any())
                {
                   return ret;
                }
            }

            if (!string.IsNullOrEmpty(address.EmailHome))
            {
                ret.Add(EmailAddress.Create(address.EmailHome));
            }
            else if (!string.IsNullOrEmpty(address.EmailWork))
            {
                ret.Add(EmailAddress.Create(address.EmailWork));
            }

            return ret;
        }

        /// <summary>
        /// Throws on a null user. Otherwise it reports whether the user's own address is valid, and
        /// adds a localized message naming the user when it is not.
        /// </summary>
        private bool ValidateUser(UserDto curempl, List<string> msgs)
        {
            PRIVONORAssertUtils.ArgumentNotNull(curempl, nameof(curempl));
            Log.Information("Email for validation: {CuremplEmail}", curempl.Email);
            if (EmailHelper.IsValidEmail(curempl.Email))
            {
                return true;
            }

            msgs.Add(string.Format(Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgInvalidEmail), curempl.Name));

            return false;
        }

        /// <summary>
        /// Checks the addresses that will be used for one target. With an emailsTo list, every
        /// address GetEmail returns must be valid, and the first invalid one fixes the result as
        /// false. Without a list, the single default address must exist and be valid. On failure, a
        /// localized message names the person or institution, or shows the target id when no print
        /// name is found.
        /// </summary>
        private bool ValidateCustomer(Guid target, List<string> msgs, IList<ClmEmailsDto>? EmailsTo = null)
        {
            var isanonymization = false;

            var customerInfo = _clmService.GetRecipient(target, out isanonymization);
            var emailsOk = true;
            EmailAddress? customerEmail = null;
            if (EmailsTo != null && EmailsTo.Any())
            {
                foreach (var customerEmails in GetEmail(customerInfo, EmailsTo))
                {
                    if (emailsOk)
                    {
                        emailsOk = customerEmails != null &&
                                   EmailHelper.IsValidEmail(customerEmails.Address);
                    }
                }
                
            }
            else
            {
                customerEmail = GetEmail(customerInfo).FirstOrDefault();

                if (customerEmail == null)
                {
                    emailsOk = false;
                }
                else
                {
                    emailsOk = EmailHelper.IsValidEmail(customerEmail?.Address);
                }
            }

           

            if (emailsOk)
            {
                if (customerEmail != null || (EmailsTo != null && EmailsTo.Any()))
                {
                    return true;
                }
            }

                var value = string.Empty;
                if (customerInfo?.Person != null)
                {
                    value = customerInfo?.Person?.PrintName;
                }
                else if (customerInfo?.Institution != null)
                {
                    value = customerInfo?.Institution?.PrintName;
                }

            msgs.Add(string.Format(Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgInvalidEmail), value ?? target.ToString()));

            return false;
        }


        [GeneratedRegex("href=\"@Model.Model.UrlLinks\\[\"(?<track>.*?)\"\\]\"", RegexOptions.Singleline)]
        private static partial Regex UrlLinkRegex();

        private static string ResolveUrlPlaceholders(string url, ShareMediaNofiticationWrapper dataWrapper)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            return url
                .Replace("@Model.Model.CustomerEmail", dataWrapper.CustomerEmail ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.CustomerName", dataWrapper.CustomerName ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.CustomerFirstName", dataWrapper.CustomerFirstName ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.CustomerLastName", dataWrapper.CustomerLastName ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.InstitutionName", dataWrapper.InstitutionName ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.UserName", dataWrapper.UserName ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.UserEmail", dataWrapper.UserEmail ?? "", StringComparison.OrdinalIgnoreCase)
                .Replace("@Model.Model.UserPhone", dataWrapper.UserPhone ?? "", StringComparison.OrdinalIgnoreCase);
        }
        
    }
}
