/*
 * Runs one electronic signing step of a form process. It sends the form's matching attachments to
 * an external signing API as an envelope, keeps the envelope id in a custom field value of the
 * contract, and on later runs checks whether the envelope is completed. InnerExecuteAsync hands
 * the form to Digisign, which validates configuration, loads attachments through
 * GetMatchingAttachments, builds recipients through GetCRMRecipients and creates the envelope only
 * when no envelope id is stored yet. While signing is open it returns a pending user action with
 * an embedded signing URL from GetNextUrlAndRecipientNames; once the envelope is completed,
 * DownloadSignedDocuments stores the signed files and updateFormDto merges the new values and
 * attachments into the form.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.DigisignApi;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using Welvolor.Helper.Compression;
using Welvolor.StateMachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Newtonsoft.Json;
using Serilog;
using Spring.Expressions;


namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// A state machine action over FormProcess that keeps no signing progress in the instance. Each
    /// run resumes from the envelope id and sign date stored in the contract's custom field values,
    /// so the same form can pass through it several times until the envelope is completed.
    /// </summary>
    public class DigisignAction : DalnetixAction<FormProcess>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DigisignAction>();
        protected ICoValueDao CoValueDao { get; set; }
        protected ICoFieldDao CoFieldDao { get; set; }
        protected IBinaryDataDao BinaryDataDao { get; set; }
        protected ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Saves and looks up contract attachments. It is used to load attachments to sign, to
        /// store signed files and to mark originals as deleted.
        /// </summary>
        protected IEformService EformService { get; private set; }

        public DigisignApiSettingProvider DigisignApiSettingProvider { get; set; }
        /// <summary>
        /// Cached per action instance and created on first use by GetDigisignApiClientAsync;
        /// nothing in this class resets it once it is set.
        /// </summary>
        private DigisignApiClient _digisignApiClient;
        private async Task<DigisignApiClient> GetDigisignApiClientAsync()
        {
            // If Create yields null, the field stays null and the next call tries again; Digisign
            // turns a null client into a failure result.
            if (_digisignApiClient == null)
            {
                _digisignApiClient = await DigisignApiClient.Create(DigisignApiSettingProvider.Settings.ApiServer, DigisignApiSettingProvider.Settings.AccesssKey, DigisignApiSettingProvider.Settings.SecretKey).ConfigureAwait(false);
            }
            return _digisignApiClient;
        }
        /// <summary>
        /// Key into TemplateSettings that selects the signing configuration; SetParams fills it
        /// from the action's parameter string.
        /// </summary>
        public string DigisignTemplateName { get; set; }


        public DigisignAction(ICoValueDao coValueDao, ICoFieldDao coFieldDao, IBinaryDataDao binaryDataDao, ISecurityService securityService, IEformService formService, DigisignApiSettingProvider digisignApiSettingProvider)
        {
            CoValueDao = coValueDao;
            CoFieldDao = coFieldDao;
            BinaryDataDao = binaryDataDao;
            SecurityService = securityService;
            EformService = formService;
            DigisignApiSettingProvider = digisignApiSettingProvider;
        }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            if (!String.IsNullOrEmpty(parameters))
            {
                // Only the first non-empty entry of the semicolon-separated parameters is used;
                // for example "Contract;x" gives the template name "Contract" and the rest is
                // ignored.
                var actionParams = parameters.Split(';', StringSplitOptions.RemoveEmptyEntries);
                var i = 0;
                DigisignTemplateName = actionParams[i]; i++;
            }
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess ctx, CancellationToken token = default(CancellationToken))
        {
            string returnUrl = null;
            // The return URL is taken from the user confirmation data when present and passed on
            // to the API calls that build signing URLs.
            if (ctx.UserConfirmationKeys.TryGetValue("DigisignReturnUrl", out var name))
            {
                returnUrl = name?.ToString();
            }
            var result = await this.Digisign(ctx.Form, DigisignTemplateName, returnUrl).ConfigureAwait(false);
            // A pending result means a signer still has to act on the displayed URL, and the
            // context is flagged with SkipNextAction for as long as that lasts.
            if (result.State == ResultState.Pending) ctx.SkipNextAction = true;
            return result;
        }


        /// <summary>
        /// Returns Fail on configuration or data problems. Returns Done when the envelope is
        /// completed, or when no embedded signer is left and the template allows finishing.
        /// Otherwise returns a Pending DISPLAY_DIGISIGN_URL user action. It takes the template name
        /// as an argument, so it does not depend on SetParams.
        /// </summary>
        public async Task<IActionResult> Digisign(FormDto currentForm, string templateName, string returnUrl = null)
        {
            if (currentForm == null)
            {
                return AbstractAction.Fail("Form is null");
            }

            var digisignApiClient = await GetDigisignApiClientAsync().ConfigureAwait(false);
            if (digisignApiClient == null)
            {
                Log.Error("Failed to access Digisign API. Please check settings for Digisign API Server URL and API Token.");
                return AbstractAction.Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_DigisignAPI_NotAvailable);
            }

            // The form id serves as the contract id for custom field values and attachments.
            var contractId = currentForm.Id;

            if (!DigisignApiSettingProvider.Settings.TemplateSettings.TryGetValue(templateName, out var templateSetting))
            {
                Log.Error($"Digisign action configuration problem: Settings for Digisign template '{templateName}' not found in '{DigisignApiSettingProvider.SettingsKey}'.");
                return AbstractAction.Fail(string.Format(Dalnetix.Resources.SR.Messages.errDigisignAction_DigisignTemplateSettingsNotFound, templateName));
            }

            #region configuration validation
            string errorMessage = null;
            CoField envelopeCoField = null;
            // An error here means the envelope field is not configured or not found in the
            // database. Without that field the envelope id could not be stored, so the run fails
            // before anything is sent.
            var envelopeCoValue = GetEnvelopeCoValue(contractId, templateSetting, out envelopeCoField, out errorMessage);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                Log.Error(errorMessage);
                return AbstractAction.Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_EnvelopeCFKeyNotconfigured);
            }

            // This is null or empty while no envelope exists for this contract; a non-empty id
            // skips creation and resumes the existing envelope.
            var envelopeId = envelopeCoValue?.Value;

            // Loaded on every run, not only on creation, because the completed branch needs the
            // same list to name signed files and to find originals to delete. A null list with
            // errorMessage set means some attachment's data could not be loaded.
            var matchedAttachments = GetMatchingAttachments(currentForm, templateSetting, out errorMessage);

            #endregion
            string createTemplateResultMessage;

            // Creation branch: it runs once per contract, as long as the envelope id stays stored
            // in the custom field value.
            if (string.IsNullOrEmpty(envelopeId))
            {
                if (matchedAttachments == null && !string.IsNullOrEmpty(errorMessage))
                {
                    return AbstractAction.Fail(errorMessage);
                }
                // An empty list, as opposed to null, means loading worked but no file name matched
                // SignRegex and SignAllAttachments is off.
                if (matchedAttachments != null && matchedAttachments.Count == 0)
                {
                    Log.Error($"Digisign signing action failed because there are no documents to sign that match regular expression '{templateSetting.SignRegex}'. The documents might have been signed.");
                    return AbstractAction.Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_NoMatchingDocumentsToSign);
                }

                // The template falls back to the action's template name when the setting names no
                // DigisignTemplate. Order starts at 1000 and follows list position, so the second
                // matched attachment gets 1001. A missing BinaryDataId is sent as Guid.Empty.
                var createEnvelopeQuery = new CreateEnvelopeQuery
                {
                    TemplateName = string.IsNullOrEmpty(templateSetting.DigisignTemplate) ? templateName : templateSetting.DigisignTemplate,
                    ContractId = currentForm.Id,
                    SignAllRecipientsIfPossible = templateSetting.SignAllRecipientsIfPossible,
                    AttachmentFiles = new List<AttachmentFile>(matchedAttachments.Select(x => new AttachmentFile
                    {
                        FileName = x.FileName,
                        Content = x.Data,
                        ContractAttachmentId = x.BinaryDataId ?? Guid.Empty,
                        Order = matchedAttachments.IndexOf(x) + 1000,
                        ContentType = x.FileName.GetMimeTypeForFileExtension()
                    }))
                };

                createEnvelopeQuery.Recipients = GetCRMRecipients(templateName, DigisignApiSettingProvider.Settings, currentForm);
                createEnvelopeQuery.DocumentMatchRegexes = templateSetting.DocumentMatchRegexes;
                createEnvelopeQuery.SignAllAttachments = templateSetting.SignAllAttachments;

                // Every recipient needs a mobile number unless its setting sets SetMobileNull; the
                // names of all failing recipients are joined with ';' into one message.
                var emptyMobilePhone = createEnvelopeQuery.Recipients.Where(r => (string.IsNullOrEmpty(r.Mobile) && !r.SetMobileNull));
                if (emptyMobilePhone.Any())
                {
                    Log.Error($"Digisign signing action failed because these signers have no mobile phone number: '{string.Join(";", emptyMobilePhone.Select(r => r.Name))}'. Please check the data and recipients settings in '{DigisignApiSettingProvider.SettingsKey}'.");
                    return AbstractAction.Fail(string.Format(Dalnetix.Resources.SR.Messages.errDigisignAction_RecipientsWithoutMobile, string.Join(";", emptyMobilePhone.Select(r => r.Name))));
                }
                // Email is required for every recipient, with no opt-out flag.
                var emptyEmail = createEnvelopeQuery.Recipients.Where(r => string.IsNullOrEmpty(r.Email));
                if (emptyEmail.Any())
                {
                    Log.Error($"Digisign signing action failed because these signers have no email: '{string.Join(";", emptyEmail.Select(r => r.Name))}'. Please check the data and recipients settings in '{DigisignApiSettingProvider.SettingsKey}'.");
                    return AbstractAction.Fail(string.Format(Dalnetix.Resources.SR.Messages.errDigisignAction_RecipientsWithoutEmail, string.Join(";", emptyEmail.Select(r => r.Name))));
                }



                (string createEnvelopeResponse, string createEnvelopeResultMessage) = await digisignApiClient.CreateEnvelopeFromTemplateAsync(createEnvelopeQuery).ConfigureAwait(false);
                createTemplateResultMessage = createEnvelopeResultMessage;
                // A null response means no envelope was created, and the API's result message is
                // put into the failure text.
                if (createEnvelopeResponse == null)
                {
                    Log.Error($"Failed to send the Digisign envelope: {createEnvelopeResultMessage}.");
                    return AbstractAction.Fail(string.Format(Dalnetix.Resources.SR.Messages.errDigisignAction_DigisignEnvelopeFailedToSend, createEnvelopeResultMessage));
                }

                // The envelope id is saved before the status is checked, so a later run reuses
                // this envelope instead of creating another. An existing value row is updated in
                // place; otherwise a new value is created for envelopeCoField, which is non-null
                // here because the configuration check above passed.
                envelopeId = createEnvelopeResponse;
                if (envelopeCoValue != null)
                {
                    envelopeCoValue.Value = envelopeId;
                }

                envelopeCoValue = CoValueDao.Save(envelopeCoValue ?? new CoValue
                {
                    Contract = new ContractDomain { Id = contractId },
                    Type = new DramerexType(currentForm.TypeId),
                    Label = string.Empty,
                    Field = new CoField { Id = envelopeCoField.Id },
                    Value = envelopeId
                });
            }

            // The status is read fresh on every run, including right after creation, so an
            // envelope that completes at once goes straight to download.
            var envelope = await digisignApiClient.GetEnvelope(envelopeId).ConfigureAwait(false);
            if (envelope.status == "completed")
            {
                #region get sign date value
                string errorMessageSignDate = null;
                CoField envelopeSignDateCoField = null;
                // Only a sign date field that is missing from configuration or the database fails
                // here. A missing value is fine and means the signed files have not been
                // downloaded yet.
                var envelopeSignDateCoValue = GetEnvelopeSignDateValue(contractId, templateSetting, out envelopeSignDateCoField, out errorMessageSignDate);
                if (errorMessageSignDate != null)
                {
                    Log.Error(errorMessageSignDate);
                    return AbstractAction.Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_EnvelopeSignDateCFKeyNotconfigured);
                }

                #endregion
                var resultingAttachments = new List<AttachmentDto>();
                // An empty sign date marks that the signed documents have not been downloaded.
                // Once it is saved, later runs skip the download and finish with Done after
                // updating the form with an empty attachment list.
                if (string.IsNullOrEmpty(envelopeSignDateCoValue?.Value))
                {
                    // Downloading needs the matched originals for file names, so a load failure
                    // stops here with the message from GetMatchingAttachments.
                    if (matchedAttachments == null)
                    {
                        Log.Error(errorMessage);
                        return AbstractAction.Fail(errorMessage);
                    }
                    resultingAttachments = await DownloadSignedDocuments(templateSetting,
                            digisignApiClient, envelopeId, matchedAttachments, contractId)
                            .ConfigureAwait(false);
                    string envelopeSignDateValue;
                    // The API's completion time is converted with ToLocalTime and stored as
                    // "yyyy-MM-dd HH:mm". If it cannot be parsed, the current local time is used,
                    // so the marker is always written.
                    if (DateTime.TryParse(envelope.completedAt, out DateTime completedUTC))
                    {
                        envelopeSignDateValue = completedUTC.ToLocalTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        envelopeSignDateValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                    }
                    if (envelopeSignDateCoValue != null)
                    {
                        envelopeSignDateCoValue.Value = envelopeSignDateValue;
                    }
                    envelopeSignDateCoValue = CoValueDao.Save(envelopeSignDateCoValue ?? new CoValue
                    {
                        Contract = new ContractDomain { Id = contractId },
                        Type = new DramerexType(currentForm.TypeId),
                        Label = string.Empty,
                        Field = new CoField { Id = envelopeSignDateCoField.Id },
                        Value = envelopeSignDateValue
                    });
                }
                // Puts the envelope id and sign date values and the attachment results into the
                // form DTO that the Done result carries.
                updateFormDto(currentForm, envelopeCoValue, envelopeSignDateCoValue, resultingAttachments);

                return AbstractAction.Done(currentForm);
            }

            // Reached only while the envelope is not completed. html holds a signing URL, or null
            // when no embedded signer is left.
            var (html, recipientNames) = await GetNextUrlAndRecipientNames(currentForm, envelopeId, digisignApiClient, templateSetting, DigisignApiSettingProvider.Settings, returnUrl).ConfigureAwait(false);

            // With no URL left, every recipient this action can embed has signed, but the envelope
            // is still open. FinishSuccesfullyEvenIfNotCompleted decides whether this ends as a
            // failure or as Done without any downloaded files.
            if (string.IsNullOrEmpty(html) && envelope.status != "completed")
            {
                if (!templateSetting.FinishSuccesfullyEvenIfNotCompleted)
                {
                    Log.Warning("All signers have already signed in the Inception CRM but the envelope '{Envelopeid}' has not been yet completed. There might be other signers who sign outside of the Inception CRM or the API server may be busy. Please wait, after completing the envelope, signed documents will be downloaded with data synchronization.", envelopeId);
                    return AbstractAction.Fail(Dalnetix.Resources.SR.Messages.errDigisignAction_AllEmbeddedSignersHaveSignedButEnvelopeHasNotBeenYetCompleted);
                }
                else
                {
                    Log.Information($"There are no more embedded signers for the envelope '{{envelopeid}}' and Digisign template '{{templateName}}' has been configured to succesfully finish.", envelopeId, templateName);
                    return AbstractAction.Done(currentForm);
                }
            }
            // The UI receives the signing URL and the recipient name or names under fixed data
            // keys; the user action id is Guid.Empty.
            var userActionResult =  new UserActionActionResult(new UserAction("DISPLAY_DIGISIGN_URL", Guid.Empty)
            {
                Data =
                {
                    ["url"] = html,
                    ["recipient.name"] = recipientNames
                }
            }) {State = ResultState.Pending};

            return userActionResult;
        }

        /// <summary>
        /// Replaces the form's value DTOs for the envelope and sign date fields by key, so each
        /// field appears once. It then applies the attachment results: Deleted entries remove form
        /// attachments with the same BinaryDataId, and all others are appended. Removals are
        /// collected first and applied after the loop. Both CoValue arguments must be non-null; the
        /// sign date value always is here, because the caller either loads it non-empty or saves it
        /// just before.
        /// </summary>
        private static void updateFormDto(FormDto currentForm, CoValue envelopeCoValue, CoValue envelopeSignDateCoValue, List<AttachmentDto> resultingAttachments)
        {
            var envelopeCFDto = currentForm.Values.FirstOrDefault(v => v.Key == envelopeCoValue.Field.Key);
            if (envelopeCFDto != null) { currentForm.Values.Remove(envelopeCFDto); }
            currentForm.Values.Add(envelopeCoValue.CreateDto());
            envelopeCFDto = currentForm.Values.FirstOrDefault(v => v.Key == envelopeSignDateCoValue.Field.Key);
            if (envelopeCFDto != null) { currentForm.Values.Remove(envelopeCFDto); }
            currentForm.Values.Add(envelopeSignDateCoValue.CreateDto());
            List<AttachmentDto> toRemove = new();
            foreach (var attachmentDto in resultingAttachments)
            {
                if (attachmentDto.Status == AttachmentStatus.Deleted)
                {
                    toRemove.AddRange(currentForm.Attachments.Where(a => a.BinaryDataId == attachmentDto.BinaryDataId));
                }
                else
                {
                    currentForm.Attachments.Add(attachmentDto);
                }
            }
            foreach (var formAttachmentDto in toRemove)
            {
                currentForm.Attachments.Remove(formAttachmentDto);
            }
        }

        /// <summary>
        /// Builds attachment DTOs for the signed files, plus Deleted markers for the originals when
        /// configured, and saves each one through EformService as it goes.
        /// </summary>
        private async Task<List<AttachmentDto>> DownloadSignedDocuments(
            DigisignApiTemplateSettingDto templateSetting,
            DigisignApiClient digisignApiClient, string envelopeId,
            List<AttachmentDto> matchedAttachments, Guid contractId)
        {
            string renameSignedPattern = templateSetting.RenameSignedPattern;
            string renameAuditLogPattern = templateSetting.RenameAuditLogPattern;
            bool downloadAllSignedFilesTogether = templateSetting.DownloadAllSignedFilesTogether;
            string downloadAllFormat = templateSetting.DownloadAllFormat;
            string auditLogLanguage = templateSetting.AuditLogLanguage;
            bool deleteOriginalAttachment = templateSetting.DeleteOriginalAttachment;
            var resultingAttachments = new List<AttachmentDto>();

            // Replace Datum such that {2:yy-MM-dd} pattern is replaced with date time
            string pattern = renameSignedPattern
                .Replace("{Filename}", "{0}")
                .Replace(@"{EnvelopeId}", "{1}")
                .Replace("{Datum", "{2");
            // The placeholders map to format indexes: {Filename} to 0, {EnvelopeId} to 1, and
            // {Datum to 2 while keeping any format suffix. For example,
            // "{Filename}_signed_{Datum:yyyyMMdd}" becomes "{0}_signed_{2:yyyyMMdd}", which
            // string.Format then fills using DateTime.Now.
            string patternAuditLog = renameAuditLogPattern
                .Replace("{Filename}", "{0}")
                .Replace(@"{EnvelopeId}", "{1}")
                .Replace("{Datum", "{2");

            // In together mode a single downloaded file is stored. Slot 0 of its name holds all
            // matched file names joined by '_', so "a.pdf" and "b.pdf" give "a.pdf_b.pdf" there.
            if (downloadAllSignedFilesTogether)
            {
                var file = await digisignApiClient.DownloadDocumentsAsync(envelopeId, downloadAllFormat, auditLogLanguage).ConfigureAwait(false);
                var fileName = string.Format(pattern, string.Join('_', matchedAttachments.Select(x => x.FileName)), envelopeId, DateTime.Now);
                // Dots become '_', and the name is split at every invalid file name character and
                // rejoined with '_', so "a.pdf_b.pdf" turns into "a_pdf_b_pdf" and this name ends
                // up without an extension.
                fileName = string.Join('_', fileName.Replace(".", "_").Split(Path.GetInvalidFileNameChars()));
                var resultingFileAttachment = EformService.SaveAttachment(Guid.Empty, contractId, fileName, file, fileName, false, AttachmentStatus.Updated);
                resultingAttachments.Add(resultingFileAttachment);
            }
            else
            {
                // In individual mode the originals are passed with the same Order values as at
                // creation, together with DocumentMatchRegexes. Each returned entry has a name as
                // its key and a value with content in Item1 and a flag in Item2 that the code
                // treats as "is PDF".
                var downloadedDocuments = await digisignApiClient.DownloadDocumentsIndividuallyAsync(envelopeId, auditLogLanguage,
                    new List<AttachmentFile>(matchedAttachments.Select(x => new AttachmentFile
                    {
                        FileName = x.FileName,
                        Content = x.Data,
                        ContractAttachmentId = x.BinaryDataId ?? Guid.Empty,
                        Order = matchedAttachments.IndexOf(x) + 1000,
                        ContentType = x.FileName.GetMimeTypeForFileExtension()
                    })),
                    templateSetting.DocumentMatchRegexes).ConfigureAwait(false);
                foreach (var file in downloadedDocuments)
                {
                    string fileName = file.Key;
                    // The audit log uses its own pattern with the literal key as the file name;
                    // other files lose their extension before formatting.
                    if (file.Key == "audit_log")
                    {
                        fileName = string.Format(patternAuditLog, file.Key, envelopeId, DateTime.Now);
                    }
                    else
                    {
                        fileName = string.Format(pattern, Path.GetFileNameWithoutExtension(file.Key), envelopeId, DateTime.Now);
                    }
                    // The sanitized name usually has no extension, because its dots were replaced.
                    // It is then given ".pdf" for PDF content, or the key's own extension
                    // otherwise. For example, key "contract.docx" with pattern "{0}_signed" and
                    // the PDF flag set gives "contract_signed" and then "contract_signed.pdf".
                    fileName = string.Join('_', fileName.Replace(".", "_").Split(Path.GetInvalidFileNameChars()));
                    bool isPDF = file.Value.Item2;
                    if (isPDF && Path.GetExtension(fileName).ToLower() != ".pdf")
                    {
                        fileName = Path.ChangeExtension(fileName, ".pdf");
                    }
                    else if (!isPDF && Path.GetExtension(fileName) != Path.GetExtension(file.Key))
                    {
                        fileName = Path.ChangeExtension(fileName, Path.GetExtension(file.Key));
                    }
                    var resultingFileAttachment = EformService.SaveAttachment(Guid.Empty, contractId, fileName, file.Value.Item1, fileName, false, AttachmentStatus.Updated);
                    resultingAttachments.Add(resultingFileAttachment);
                }
            }
            // Originals are matched by file name among the stored attachments, so every stored
            // attachment whose name equals a matched one is saved as Deleted with no data.
            // updateFormDto uses these entries to drop them from the form.
            if (deleteOriginalAttachment)
            {
                foreach (var matchedAttachment in EformService.FindAttachments(contractId).Where(x => matchedAttachments.Any(ma => x.FileName == ma.FileName)))
                {
                    var resultingFileAttachment = EformService.SaveAttachment(matchedAttachment.Id, contractId, matchedAttachment.Name, null,
                        matchedAttachment.FileName, true, AttachmentStatus.Deleted);
                    resultingAttachments.Add(resultingFileAttachment);
                }
            }
            return resultingAttachments;
        }

        private bool Validate(string ctxUserConfirmationKey, FormProcess ctx)
        {
            if ("SIGNING".Equals(ctxUserConfirmationKey, StringComparison.InvariantCultureIgnoreCase) && ctx.Signatures != null)
            {
                return ctx.Signatures.Any(x => x.Data != null);
            }

            return false;
        }

        /// <summary>
        /// Evaluates a Spring.NET expression against the form DTO. A null parse or a null value
        /// yields an empty string, so the recipient fields built from it are never null.
        /// </summary>
        private string GetValueFromSpringExpression(string expression, FormDto dto)
        {
            string result = string.Empty;
            var spel = Expression.Parse(expression);
            if (spel != null)
            {
                result = spel.GetValue(dto)?.ToString();
            }
            if (result == null)
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Works the same way as GetEnvelopeCoValue, but for the sign date field. errorMessage set
        /// means a configuration problem; a null return with no error means no value exists yet.
        /// </summary>
        private CoValue GetEnvelopeSignDateValue(Guid contractId, DigisignApiTemplateSettingDto templateSetting, out CoField envelopeSignDateCoField, out string errorMessage)
        {
            errorMessage = null;
            envelopeSignDateCoField = null;
            if (string.IsNullOrEmpty(templateSetting.EnvelopeSignDateCFKey))
            {
                errorMessage = $"Digisign action configuration problem: Envelope Sign Date Key not configured in '{DigisignApiSettingProvider.SettingsKey}'";
                return null;
            }
            envelopeSignDateCoField = CoFieldDao.Find(templateSetting.EnvelopeSignDateCFKey);
            if (envelopeSignDateCoField == null)
            {
                errorMessage = $"Digisign action configuration problem: Envelope Sign Date CF Key '{{{templateSetting.EnvelopeSignDateCFKey}}}' not found in database.";
                return null;
            }
            // Sorting puts values with a non-empty Value first, and OrderBy keeps the DAO order
            // among equal keys. Of the values "" and "x", the value "x" is chosen.
            return
            CoValueDao.GetValuesForField(contractId, null,
                envelopeSignDateCoField.Key)
            .OrderBy(envelopeSignDateCoValue => (string.IsNullOrEmpty(envelopeSignDateCoValue.Value) ? 1 : 0))
            .FirstOrDefault();
        }

        /// <summary>
        /// Resolves the custom field that holds the envelope id and returns the contract's value
        /// for it. The out field is set even when no value exists, so the caller can create one for
        /// that field.
        /// </summary>
        private CoValue GetEnvelopeCoValue(Guid contractId, DigisignApiTemplateSettingDto templateSetting, out CoField envelopeCoField, out string errorMessage)
        {
            errorMessage = null;
            envelopeCoField = null;
            if (string.IsNullOrEmpty(templateSetting.EnvelopeCFKey))
            {
                errorMessage = $"Digisign action configuration problem: Envelope CF Key not configured in '{DigisignApiSettingProvider.SettingsKey}'";
                return null;
            }
            envelopeCoField = CoFieldDao.Find(templateSetting.EnvelopeCFKey);
            if (envelopeCoField == null)
            {
                errorMessage = $"Digisign action configuration problem: Envelope CF Key '{{{templateSetting.EnvelopeCFKey}}}' not found in database.";
                return null;
            }
            // When several values exist, one with a non-empty envelope id is preferred over empty
            // ones.
            return
            CoValueDao.GetValuesForField(contractId, null,
                envelopeCoField.Key)
            .OrderBy(envelopeCoFieldValue => (string.IsNullOrEmpty(envelopeCoFieldValue.Value) ? 1 : 0))
            .FirstOrDefault();
        }

        /// <summary>
        /// Strips spaces and '+', then prepends countryPrefix only to numbers of one to nine
        /// characters that do not already start with it. With prefix "49", "123 456 789" becomes
        /// "123456789" and then "49123456789". "+49 123 456 789" already starts with the prefix and
        /// is returned as "49123456789". Longer numbers, empty ones and numbers with no prefix
        /// configured are returned stripped only.
        /// </summary>
        private string ConvertPhoneToFormatE164(string phoneNumber, string countryPrefix)
        {
            /*
             from https://help.twilio.com/articles/223183008-Formatting-International-Phone-Numbers
            
            E.164 is the international phone number format for sending and receive calls and SMS globally. E.164 numbers can have at most 15 digits and are usually written as follows: [+][country code][subscriber number including area code]
            
            +14155552671
            E.164 phone numbers may seem a bit strange, especially the leading + sign. This essentially means “add the international calling prefix for your country here”. For example:
            
            To call the +14155552671 number from the US, you would dial 0114155552671
            To call the +447400123456 number from the UK, you would dial 00447400123456.
            To call the +61291234567 number from Australia, you would dial 0011161291234567.
            This E.164 number (with a + and without spaces) is how Twilio formats all phone numbers in the Console and in our API. (It’s also how we recommend storing numbers.) We prefer this numbering system because of its standardization and consistency (no need to convert between local numbers and international numbers when building your application).
            
            We also recommend displaying phone numbers with this + sign and no spaces to your end user. This makes it clear that the displayed number is E.164 formatted and can be called internationally. That said, we prefer spaces to make longer numbers easier to read. You can choose whatever format you prefer, as long as your end user can dial international numbers.            
             */

            string e164PhoneNumber = phoneNumber.Replace(" ", "").Replace("+", "");
            if (string.IsNullOrEmpty(countryPrefix) || e164PhoneNumber.StartsWith(countryPrefix) || e164PhoneNumber.Length <= 0 || e164PhoneNumber.Length > 9)
            {
                return e164PhoneNumber;
            }
            else
            {
                return countryPrefix + e164PhoneNumber;
            }
        }

        /// <summary>
        /// Builds recipients from the general RecipientSettings first and then from the template's
        /// own settings, keyed by alias. A template entry therefore replaces a general one with the
        /// same alias; an alias present in both lists yields the template's values. Name, email and
        /// mobile come from expressions evaluated on the form, and the mobile is normalized by
        /// ConvertPhoneToFormatE164.
        /// </summary>
        private List<RecipientQuery> GetCRMRecipients(string template, DigisignApiSettingDto digisignApiSettingDto, FormDto currentForm)
        {
            Dictionary<string, RecipientQuery> recipientDict = new Dictionary<string, RecipientQuery>();

            // Adding general recipients
            digisignApiSettingDto.RecipientSettings
                                              .Select(r => new RecipientQuery
                                              {
                                                  Alias = r.Key,
                                                  Name = GetValueFromSpringExpression(r.Value.NameExpression, currentForm),
                                                  Email = GetValueFromSpringExpression(r.Value.EmailExpression, currentForm),
                                                  Mobile = ConvertPhoneToFormatE164(GetValueFromSpringExpression(r.Value.MobileExpression, currentForm), r.Value.CountryPhonePrefix),
                                                  Embed = r.Value.Embed,
                                                  Placeholder = r.Value.Placeholder,
                                                  SetMobileNull = r.Value.SetMobileNull
                                              })
                                              .ToList().ForEach(r => recipientDict[r.Alias] = r);


            // Adding specific recipients based on templateName
            if (DigisignApiSettingProvider.Settings.TemplateSettings.TryGetValue(template, out var templateSettingDto))
            {
                templateSettingDto.RecipientSettings
                                                  .Select(r => new RecipientQuery
                                                  {
                                                      Alias = r.Key,
                                                      Name = GetValueFromSpringExpression(r.Value.NameExpression, currentForm),
                                                      Email = GetValueFromSpringExpression(r.Value.EmailExpression, currentForm),
                                                      Mobile = ConvertPhoneToFormatE164(GetValueFromSpringExpression(r.Value.MobileExpression, currentForm), r.Value.CountryPhonePrefix),
                                                      Embed = r.Value.Embed,
                                                      Placeholder = r.Value.Placeholder,
                                                      SetMobileNull = r.Value.SetMobileNull
                                                  })
                                                  .ToList().ForEach(r => recipientDict[r.Alias] = r);
            }
            return recipientDict.Select(kvp => kvp.Value).ToList();
        }

        /// <summary>
        /// Loads the form's attachments when none are loaded and keeps them on the form. It keeps
        /// those whose FileName, or Name when FileName is null, matches SignRegex, or all of them
        /// when SignAllAttachments is set. Each kept attachment must end up with Data; a single
        /// failure returns null for the whole list and sets errorMessage.
        /// </summary>
        private List<AttachmentDto> GetMatchingAttachments(FormDto currentForm, DigisignApiTemplateSettingDto templateSetting, out string errorMessage)
        {
            errorMessage = null;

            if (currentForm.Attachments == null)
            {
                currentForm.Attachments = EformService.FindAttachments(currentForm.Id);
            }

            var matchedAttachments = currentForm.Attachments.Where(x => Regex.IsMatch(x.FileName ?? x.Name, templateSetting.SignRegex) || templateSetting.SignAllAttachments).ToList();
            foreach (var attachment in matchedAttachments)
            {
                // With no data and no binary reference, the full form attachment is fetched, and
                // its data, names and BinaryDataId are copied onto this DTO.
                if (attachment.Data == null
                    && !attachment.BinaryDataId.HasValue)
                {
                    var formAttachment = EformService.GetFormAttachment(attachment.Id);
                    attachment.Data = formAttachment.Data;
                    attachment.FileName = formAttachment.FileName;
                    attachment.Name = formAttachment.Name;
                    attachment.BinaryDataId = formAttachment.BinaryDataId;
                }
			    // We just added attachment from any CRM form, so binaryDataId must be filled, we need binary data
			    else if (attachment.Data == null
				    && attachment.BinaryDataId.HasValue)
			    {
				    // The stored bytes are decompressed only when IsBzip reports them as bzip, and
				    // used as stored otherwise. A missing binary record leaves Data null, which
				    // triggers the error below.
				    var binaryData = BinaryDataDao.Find(attachment.BinaryDataId.Value, false);
				    if (binaryData != null)
				    {
					    attachment.Data = binaryData.CompressedData.IsBzip() ? binaryData.CompressedData.Decompress() : binaryData.CompressedData;
				    }
			    }
			    if (attachment.Data == null)
			    {
				    errorMessage = $"Failed to load data for attachment '{attachment.FileName ?? attachment.Name}' for BinaryDataId = {attachment.BinaryDataId} and CoAttachmentId = '{attachment.Id}'.";
				    return null;
			    }
            }

            return matchedAttachments;
        }

        /// <summary>
        /// Chooses between one URL for all signers and a URL for the next recipient.
        /// SignAllRecipientsIfPossible takes effect only when the API confirms that all recipients
        /// can be embedded; otherwise the next recipient's URL is requested. A null next recipient
        /// leaves both values null, which Digisign treats as no embedded signer left.
        /// </summary>
        private async Task<(string url, string recipientNames)> GetNextUrlAndRecipientNames(FormDto currentForm, string envelopeId, DigisignApiClient digisignApiClient, DigisignApiTemplateSettingDto template, DigisignApiSettingDto digisignApiSettingDto, string returnUrl = null)
        {
            string url = null;
            string recipients = null;

            var crmRecipients = GetCRMRecipients(template.Template, digisignApiSettingDto, currentForm);

            bool signAllRecipientsIfPossible = template.SignAllRecipientsIfPossible;
            if (signAllRecipientsIfPossible)
            {
                (bool canEmbedAllRecipients, string _) = await digisignApiClient.CanEmbedAllRecipients(envelopeId, crmRecipients).ConfigureAwait(false);
                signAllRecipientsIfPossible = canEmbedAllRecipients;
            }
            if (signAllRecipientsIfPossible)
            {
                var result = await digisignApiClient.GetSignURLForAllSigners(envelopeId, returnUrl).ConfigureAwait(false);
                url = result.url;
                recipients = result.recipientname;
            }
            else
            {
                var nextRecipient = await digisignApiClient.GetSignUrlForNextRecipient(envelopeId, crmRecipients, returnUrl).ConfigureAwait(false);
                if (nextRecipient != null)
                {
                    url = nextRecipient.Item1;
                    recipients = nextRecipient.Item2?.name;
                }
            }
            return (url, recipients);
        }
    }
}
