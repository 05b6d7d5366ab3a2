/*
 * Wraps a remote e-signature REST API behind one shared, authenticated HttpClient: Create
 * authenticates with a key pair, stores a bearer token and the account's default language, and
 * caches the instance for every later call. CreateEnvelopeFromTemplateAsync runs the main flow in
 * a fixed order: find a template by name, match its documents to the caller's attachment files,
 * create an envelope, swap in the uploaded files, fill the recipients, add signature tags by
 * placeholder, then send. Other public methods read envelopes, recipients and templates, cancel
 * envelopes, request embedded signing URLs and download signed files. Every request goes through
 * private helpers that re-authenticate and retry once on 401. On failure they return an
 * APIResponse with a null ResponseStr and an ErrorMessage read from the account's request log, so
 * callers test ResponseStr instead of catching exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using PRIVONOR.Configuration;
using Dalnetix.Resources.SR;
using Newtonsoft.Json;
using Serilog;
namespace PRIVONOR.DigisignApi
{
    /// <summary>
    /// Holds one authenticated HttpClient. Instances come only from Create, because the constructor
    /// is private.
    /// </summary>
    public class DigisignApiClient
    {
        /// <summary>
        /// Static logger tagged with this class as source context. Some paths below log through the
        /// global Serilog.Log instead.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<DigisignApiClient>();
        /// <summary>
        /// Cached client returned by every later Create call, whatever server or keys are passed
        /// then. It stays null while authentication fails, so the next Create tries again.
        /// </summary>
        private static DigisignApiClient _instance = null;

        /// <summary>
        /// Shared by all requests. InitClient replaces it with a fresh HttpClient on every
        /// authentication, so only the headers InitClient sets carry over to the new client.
        /// </summary>
        private HttpClient _client;
        /// <summary>
        /// The server address and both keys are kept so the request helpers can call InitClient
        /// again after a 401 response.
        /// </summary>
        private string ApiServer { get; set; }
        private string AccessKey { get; set; }
        private string SecretKey { get; set; }
        /// <summary>
        /// The account's default language, read from the account settings. GetAsync appends it as a
        /// fallback in Accept-Language.
        /// </summary>
        private string DefaultLanguage { get; set; }
        /// <summary>
        /// Result of one request. ResponseStr holds the body on success and is null on failure.
        /// ErrorMessage holds the violation text from the request log when one could be read.
        /// </summary>
        public class APIResponse
        {
            public APIResponse(string responseStr)
            {
                ResponseStr = responseStr;
            }
            public APIResponse(string responseStr, string errorMessage)
            {
                ResponseStr = responseStr;
                ErrorMessage = errorMessage;
            }
            public string ResponseStr { get; set; }
            public string ErrorMessage { get; set; }
        }


        private DigisignApiClient()
        {
        }
        /// <summary>
        /// Returns the cached instance without looking at the arguments. Otherwise it builds and
        /// authenticates a new one and returns null when authentication is refused. Exceptions
        /// thrown inside InitClient, such as an unparsable server URI, reach the caller.
        /// </summary>
        public static async Task<DigisignApiClient> Create(string apiServer, string accessKey, string secretKey)
        {
            if (_instance != null)
                return _instance;


            var proxy = new DigisignApiClient();
            if (await proxy.InitClient(apiServer, accessKey, secretKey).ConfigureAwait(false))
                _instance = proxy;
            else
                _instance = null;

            return _instance;
        }
        /// <summary>
        /// Authenticates in two steps. It posts the key pair to api/auth-token and installs the
        /// returned token as the Bearer header, then reads the account settings for the default
        /// language. It returns false only when the token request fails. A failed settings request
        /// still returns true and leaves DefaultLanguage unchanged.
        /// </summary>
        private async Task<bool> InitClient(string apiServer, string accessKey, string secretKey)
        {
            ApiServer = apiServer;
            AccessKey = accessKey;
            SecretKey = secretKey;

            _client = new HttpClient();
            // Relative paths in this class resolve against this base by standard Uri rules. With a
            // base path ending in "v1/", "api/x" becomes ".../v1/api/x", while "/api/x" starts
            // again from the host root and drops "v1".
            _client.BaseAddress = new Uri(apiServer);
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            var res = await _client.PostAsJsonAsync("api/auth-token", new
            {
                apiKey = accessKey,
                secretKey = secretKey
            }).ConfigureAwait(false);

            var token = "";
            if (res.IsSuccessStatusCode)
            {
                var tokenResponse = await res.Content.ReadAsStringAsync().ConfigureAwait(false);

                // The anonymous template fixes the expected fields. A missing iat or exp stays 0
                // and is logged as the Unix epoch.
                var authResult = JsonConvert.DeserializeAnonymousType(tokenResponse, new { token = string.Empty, iat = 0L, exp = 0L });
                token = authResult?.token ?? string.Empty;
                var issueat = System.DateTimeOffset.FromUnixTimeSeconds(authResult.iat);
                var expiresat = System.DateTimeOffset.FromUnixTimeSeconds(authResult.exp);
                Log.Information("Digisign API:{API_Server} initialized with API Key:{AccessKey} Issueed at:{issueat} UTC Expires at:{expiresat} UTC", apiServer, accessKey, issueat, expiresat);
            }
            else
            {
                // Logs the reason phrase, or the numeric status when the phrase is null, together
                // with the server and the access key.
                Log.Error("Digisign API auth failed with {Error} (Server: {BaseAddress} AccessKey: {AccessKey})", res?.ReasonPhrase ?? res?.StatusCode.ToString(), _client.BaseAddress.AbsoluteUri, accessKey);
                return false;
            }
            // Every later request carries this token until the next InitClient builds a new
            // client.
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            // The leading slash makes this path resolve from the host root rather than under the
            // base path.
            var response = await _client.GetAsync("/api/account/settings").ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                var responsestr = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var settings = JsonConvert.DeserializeAnonymousType(responsestr, new { defaultLanguage = string.Empty });
                DefaultLanguage = settings?.defaultLanguage;
                Log.Information(responsestr);
                // Adds the default language to every request from this client. GetAsync can add a
                // second Accept-Language value for a single call.
                _client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(DefaultLanguage));
            }

            return true;
        }
        /// <summary>
        /// Lists the webhooks and returns the secret of the first one that is enabled and
        /// subscribed to eventType. Event names are compared exactly. Returns null when the list
        /// request fails or nothing matches.
        /// </summary>
        public async Task<string> GetWebhookSecret(string eventType)
        {
            APIResponse res = await GetAsync("api/webhooks").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var webhooks = JsonConvert.DeserializeObject<Webhooks>(res.ResponseStr);
                var matchedwebhook = webhooks.items.FirstOrDefault(r => r.events.Any(e => e == eventType) && r.status == "enabled");
                if (matchedwebhook != null)
                    return matchedwebhook.secret;
            }
            return null;
        }
        /// <summary>
        /// Creates an enabled webhook for one event and callback URL, and returns the secret field
        /// of the response. Returns null when the request fails.
        /// </summary>
        public async Task<string> RegisterWebhooks(string eventtype, string url)
        {
            APIResponse res = await PostAsJsonAsync("/api/webhooks",
                 new Webhook(eventtype, url, "enabled")).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var secret = JsonConvert.DeserializeAnonymousType(res.ResponseStr, new { id = string.Empty, activeSecret = string.Empty, secret = string.Empty });
                return secret.secret;
            }
            return null;
        }
        /// <summary>
        /// Returns (envelope id, null) on success or (null, message) at the first step that fails.
        /// The steps must run in this order, because each one uses ids returned by the step before
        /// it: template id, envelope id, document ids, file ids, recipient ids.
        /// </summary>
        public async Task<(string, string)> CreateEnvelopeFromTemplateAsync(CreateEnvelopeQuery query)
        {
            string templateid = "";
            // The template name is URL-encoded into the query. When several templates come back,
            // the first item is used.
            APIResponse res = await GetAsync("api/envelope-templates?name=" + HttpUtility.UrlEncode(query.TemplateName)).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var templates = JsonConvert.DeserializeObject<EnvelopeTemplates>(res.ResponseStr);
                if (templates.items.Length > 0)
                    templateid = templates.items[0].id;
            }
            // An empty id covers both a failed search request and an empty result list.
            if (string.IsNullOrEmpty(templateid))
            {
                Log.Error("Digisign template '{templateName}' not found in Digisign, check if it exists in Digisign UI. Response string from api/envelope-templates: '{1}' ", query.TemplateName, res.ResponseStr);
                return (null, String.Format(Messages.errDigisignApiClient_DigisignTemplateNotFound, query.TemplateName));
            }
            // If this detail request fails, matching is skipped and attachmentFilesWithDocument
            // stays empty, so no files are uploaded later.
            res = await GetAsync("api/envelope-templates/" + templateid).ConfigureAwait(false);

            List<AttachmentFileWithDocument> attachmentFilesWithDocument = new List<AttachmentFileWithDocument>();

            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var templateDetail = JsonConvert.DeserializeObject<EnvelopeTemplate>(res.ResponseStr);

                // Template documents that at least one attachment matches, by name containment or
                // by the per-document regex.
                IEnumerable<Document> matchedDocuments = GetDocumentsMatchingAttachments(templateDetail.documents, query.AttachmentFiles, query.DocumentMatchRegexes);
                // Pairs each attachment with the first matched document it matches, or null. It
                // sorts by document position when paired and by the attachment's Order otherwise,
                // and both values share one key. Example: A (Order 5) paired with a document at
                // position 1, and B (Order 0) unpaired. The keys are 1 and 0, so B sorts before A.
                attachmentFilesWithDocument = query.AttachmentFiles.Select(af => new AttachmentFileWithDocument(af,
                matchedDocuments.FirstOrDefault(d => GetAttachmentFileMatchingDocument(d, new List<AttachmentFile>() { af }, query.DocumentMatchRegexes) != null)))
                    .OrderBy(afd => afd.Document != null ? afd.Document.position : afd.AttachmentFile.Order)
                    .ToList();
                // Every template document must receive a file. One unmatched document aborts the
                // whole call before an envelope exists.
                var templateDocumentsNotFound = templateDetail.documents.Where(d => !matchedDocuments.Any(pd => pd.id == d.id));
                var unusedCRMAttachments = attachmentFilesWithDocument.Where(af => af.Document != null).Select(af => af.AttachmentFile).ToList();
                var notMatchedCRMAttachments = attachmentFilesWithDocument.Where(af => af.Document == null).Select(af => af.AttachmentFile).ToList();

                if (templateDocumentsNotFound.Any())
                {
                    var names = string.Join(',', templateDocumentsNotFound.Select(d => d.name));
                    var attachments = string.Join(',', query.AttachmentFiles.Select(af => af.FileName));
                    Serilog.Log.Error("Failed to match the template documents '{names}' by attachment files '{attachments}", names, attachments);
                    return (null, String.Format(Messages.errDigisignApiClient_FailedToMatchTemplateDocuments, query.TemplateName, names, attachments));
                }

                // Unpaired attachments are an error unless SignAllAttachments is set, in which
                // case they are added to the envelope as new documents below.
                if (notMatchedCRMAttachments.Any() && !query.SignAllAttachments)
                {
                    var names = string.Join(',', notMatchedCRMAttachments.Select(d => d.FileName));
                    var documents = string.Join(',', templateDetail.documents.Select(d => d.name));
                    Serilog.Log.Error("Failed to match attachment files '{names}' by template documents: '{documents}'", names, documents);
                    return (null, String.Format(Messages.errDigisignApiClient_FailedToMatchCRMAttachments, query.TemplateName, names, documents));
                }
            }
            string envelopeid = "";
            // Creates a new envelope from the template. The documents and recipients used below
            // are the envelope's copies, with their own ids.
            res = await PostAsync("api/envelope-templates/" + templateid + "/use").ConfigureAwait(false);

            Envelope envelope = null;
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                envelope = JsonConvert.DeserializeObject<Envelope>(res.ResponseStr);
                envelopeid = envelope.id;
            }
            // envelope also stays null when the response body is empty.
            if (envelope == null)
            {
                Log.Error("Failed to create a Digisign envelope from template {templateid}.", templateid);
                return (null, res.ErrorMessage ?? "Failed to create the Digisign envelope from the template.");
            }
            // Sets the subject to the contract id. It sends a default body text only when the
            // template left the email body empty, so a templated body is kept.
            res = await PutAsJsonAsync("api/envelopes/" + envelopeid,
                string.IsNullOrEmpty(envelope.emailBody) ? (new { subject = query.ContractId.ToString(), body = "Please, sign the documents." })
                : new { subject = query.ContractId.ToString() }).ConfigureAwait(false);

            // The envelope's documents have new ids, so the loop below finds them by the name of
            // the paired template document.
            res = await GetAsync("api/envelopes/" + envelopeid + "/documents").ConfigureAwait(false);
            Documents d = null;
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                d = JsonConvert.DeserializeObject<Documents>(res.ResponseStr);
            }
            // A missing document list is fatal only when there are attachments to process. With
            // none, the loop below does not run.
            if (d == null && attachmentFilesWithDocument.Any())
            {
                Log.Error("Failed to read the documents of the Digisign envelope: {envelopeid}.", envelopeid);
                return (null, res.ErrorMessage ?? "Failed to read the documents of the Digisign envelope.");
            }

            //documents without signature tags.
            List<Document> documentsWithMissingTags = new List<Document>();
            foreach (AttachmentFileWithDocument attachment in attachmentFilesWithDocument)
            {
                // For an unpaired attachment the compared name is null, so normally no document is
                // found and the SignAllAttachments branch applies.
                var document = d.items.FirstOrDefault(d => d.name == attachment.Document?.name);
                if (document != null)
                {
                    // The file must be uploaded first. Its id is then referenced as
                    // /api/files/{id} in the replace request.
                    var fileid = await UploadFileAndGetFileId(attachment.AttachmentFile).ConfigureAwait(false);
                    if (string.IsNullOrEmpty(fileid))
                    {
                        Log.Error("Failed to upload the attachment file {fileName} to Digisign.", attachment.AttachmentFile.FileName);
                        return (null, "Failed to upload the attachment file " + attachment.AttachmentFile.FileName + ".");
                    }
                    //Adding files to existing documents: https://developers.digisign.org/api/documents/add-a-file
                    res = await PostAsJsonAsync($"/api/envelopes/{envelopeid}/documents/{document.id}/replace-file",
                        new { source = "/api/files/" + fileid }).ConfigureAwait(false);
                    // Only a null body counts as failure here. An empty successful body passes.
                    if (res.ResponseStr == null)
                    {
                        Log.Error("Failed to replace the file of document {documentname}.", document.name);
                        return (null, res.ErrorMessage ?? "Failed to replace the file of document " + document.name + ".");
                    }

                    // Renames the envelope document, sending the attachment's ContractAttachmentId
                    // as id and its file name as name.
                    res = await PutAsJsonAsync("api/envelopes/" + envelopeid + "/documents/" + document.id,
                          new { id = attachment.AttachmentFile.ContractAttachmentId.ToString(), name = attachment.AttachmentFile.FileName }).ConfigureAwait(false);
                    if (res.ResponseStr == null)
                    {
                        Log.Error("Failed to rename document {documentname}.", document.name);
                        return (null, res.ErrorMessage ?? "Failed to rename document " + document.name + ".");
                    }

                    // Tags come from the envelope's copy of the template document. Documents with
                    // no signature tag are collected so that recipients with a placeholder get a
                    // text-anchored tag below.
                    if (document.tags.Where(t => t.type == "signature").Count() == 0)
                        documentsWithMissingTags.Add(document);

                }
                else if (query.SignAllAttachments)
                {
                    var fileid = await UploadFileAndGetFileId(attachment.AttachmentFile).ConfigureAwait(false);
                    res = await PostAsJsonAsync("api/envelopes/" + envelopeid + "/documents",
                        new { source = "/api/files/" + fileid, name = attachment.AttachmentFile.FileName, id = attachment.AttachmentFile.ContractAttachmentId.ToString() }).ConfigureAwait(false);
                }
            }

            //update recipients
            res = await GetAsync("api/envelopes/" + envelopeid + "/recipients").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var recipients = JsonConvert.DeserializeObject<Recipients>(res.ResponseStr);
                // The embed check runs once, before any updates, and only over recipients whose
                // query entry has Embed set.
                var matchedRecipients = GetMatchedRecipients(query.Recipients, recipients.items);

                (bool IsPossibleToEmbedAllRecipients, string NotPossibleToEmbedRecipients) = CanEmbedAllRecipientsInternal(matchedRecipients);

                foreach (var recipient in recipients.items.OrderBy(r => r.signingOrder))
                {
                    var crmRecipient = query.Recipients.FirstOrDefault(crm => crm.Alias == recipient.alias);
                    if (crmRecipient != null)
                    {
                        recipient.name = crmRecipient.Name;
                        recipient.email = crmRecipient.Email;
                        // SetMobileNull clears the mobile number instead of copying the query
                        // value.
                        recipient.mobile = crmRecipient.SetMobileNull ? null : crmRecipient.Mobile;
                        if (crmRecipient.Embed)
                        {
                            // Only signer and approver roles get channelForSigner set to "none"
                            // when embedded. Other roles keep their templated channel.
                            if (recipient.role == "signer" || recipient.role == "approver")
                            {
                                recipient.channelForSigner = "none";
                            }
                        }

                        if (!string.IsNullOrEmpty(crmRecipient.Placeholder))
                        {
                            // One tag request per untagged document, placed centered on the
                            // placeholder text. Example: one untagged document and two recipients
                            // with placeholders gives two requests. The first failure aborts the
                            // call with a localized message.
                            foreach (var document in documentsWithMissingTags)
                            {
                                res = await PostAsJsonAsync("api/envelopes/" + envelopeid + "/tags/by-placeholder",
                                    new
                                    {
                                        document = "/api/envelopes/" + envelopeid + "/documents/" + document.id,
                                        recipient = "/api/envelopes/" + envelopeid + "/recipients/" + recipient.id,
                                        type = "signature",
                                        mark = crmRecipient.Placeholder,
                                        position = "center"
                                    }).ConfigureAwait(false);
                                if (string.IsNullOrEmpty(res.ResponseStr))
                                {
                                    Serilog.Log.Error("Failed to create placeholder {crmPlaceholder} in document {documentname}, is it in the document?", crmRecipient.Placeholder, document.name);
                                    return (null, String.Format(Messages.errDigisignApiClient_FailedToCreatePlaceholder, crmRecipient.Placeholder, document.name, res.ErrorMessage));
                                }
                            }
                        }

                        // When every embedded signer can be embedded, each updated recipient gets
                        // signing order 1, so they all share the first step.
                        if (query.SignAllRecipientsIfPossible && IsPossibleToEmbedAllRecipients)
                        {
                            recipient.signingOrder = 1;
                        }

                        // Sends the whole modified recipient. Success is judged by ErrorMessage,
                        // which is set only when the request log yields a violation message.
                        res = await PutAsJsonAsync("api/envelopes/" + envelopeid + "/recipients/" + recipient.id, recipient).ConfigureAwait(false);
                        if (!string.IsNullOrEmpty(res.ErrorMessage))
                        {
                            Serilog.Log.Error("Failed to update recipient: alias:{recipientAlias} name:{recipientName} API error:{apiError}", recipient.alias, recipient.name, res.ErrorMessage);
                            return (null, String.Format(Messages.errDigisignApiClient_FailedToUpdateRecipient, recipient.alias, recipient.name, res.ErrorMessage));
                        }

                    }
                }
            }

            // Sending ends the flow. The envelope id is returned only when the send response has a
            // body.
            res = await PostAsync("api/envelopes/" + envelopeid + "/send").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var response = JsonConvert.DeserializeAnonymousType(res.ResponseStr, new { title = string.Empty, uri = string.Empty });
                Log.Debug("Envelope {envelopeid}: {title}", envelopeid, response.title);
                return (envelopeid, null);
            }
            else
            {
                Log.Error($"Failed to send the Digisign envelope: {envelopeid}.");

                return (null, String.Format(Messages.errDigisignAction_DigisignEnvelopeFailedToSend, res.ErrorMessage));


            }

        }

        /// <summary>
        /// Returns an empty string when the upload fails. Some callers still use it to build the
        /// file path.
        /// </summary>
        private async Task<string> UploadFileAndGetFileId(AttachmentFile attachment)
        {
            // Posts the file as multipart form data and reads only the id from the response. The
            // _links part of the template is ignored.
            string fileid = "";
            APIResponse resUpload = await PostAsyncMultiPart("api/files", attachment).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(resUpload.ResponseStr))
            {
                var file = JsonConvert.DeserializeAnonymousType(resUpload.ResponseStr, new { id = string.Empty, _links = new { self = string.Empty } });
                fileid = file.id;
            }

            return fileid;
        }

        /// <summary>
        /// Envelope recipients whose alias matches a query entry with Embed set. The result is lazy
        /// and is evaluated again each time it is enumerated.
        /// </summary>
        private IEnumerable<Recipient> GetMatchedRecipients(IEnumerable<RecipientQuery> crmRecipients, IEnumerable<Recipient> recipients)
        {
            var matchedRecipients = recipients.Where(r => crmRecipients.Any(crm => crm.Alias == r.alias && crm.Embed));

            return matchedRecipients;
        }

        /// <summary>
        /// True when every signer or approver in the set has authenticationOnSignature "none" and
        /// signatureType "biometric". The second item lists the aliases that fail this test,
        /// comma-joined. Example: a passes and b has another authentication value, giving (false,
        /// "b"). An empty set gives (true, "").
        /// </summary>
        private (bool IsPossibleToEmbedAllRecipients, string NotPossibleToEmbedRecipients) CanEmbedAllRecipientsInternal(IEnumerable<Recipient> recipients)
        {
            return (recipients.Where(r => r.role == "signer" || r.role == "approver").All(r => r.authenticationOnSignature == "none" && r.signatureType == "biometric"),
                string.Join(',', recipients.Where(r => r.role == "signer" || r.role == "approver").Where(r => !(r.authenticationOnSignature == "none" && r.signatureType == "biometric")).Select(r => r.alias)));
        }

        private IEnumerable<Document> GetDocumentsMatchingAttachments(Documents documents, List<AttachmentFile> attachmentFiles, Dictionary<string, string> documentMatchRegexes)
        {
            // Unwraps the items array so both matching helpers share one rule.
            return GetDocumentsMatchingAttachments(documents.items, attachmentFiles, documentMatchRegexes);
        }

        /// <summary>
        /// Match Documents from Digisign Template and CRM attachment files
        /// </summary>
        /// <param name="documents"></param>
        /// <param name="attachmentFiles"></param>
        /// <returns></returns>
        private IEnumerable<Document> GetDocumentsMatchingAttachments(Document[] documents, List<AttachmentFile> attachmentFiles, Dictionary<string, string> documentMatchRegexes)
        {
            // With no regexes, a document matches when some attachment's file name without
            // extension contains the document's name without extension. Example: "Contract.pdf"
            // and "Contract_123.docx" match, because "Contract_123" contains "Contract". The
            // comparison is case-sensitive. Once any regex is given, only documents that have
            // their own regex key can match.
            return documents.Where(d =>
            (documentMatchRegexes.Count == 0 && attachmentFiles.Any(af => Path.GetFileNameWithoutExtension(af.FileName).Contains(Path.GetFileNameWithoutExtension(d.name))))
            || attachmentFiles.Any(af => documentMatchRegexes.ContainsKey(d.name) && System.Text.RegularExpressions.Regex.IsMatch(Path.GetFileNameWithoutExtension(af.FileName), documentMatchRegexes[d.name]))
            );
        }

        private AttachmentFile GetAttachmentFileMatchingDocument(Document document, List<AttachmentFile> attachmentFiles, Dictionary<string, string> documentMatchRegexes)
        {
            // Same rule as above, seen from the document side. Returns the matching attachment
            // with the lowest Order, or null.
            return attachmentFiles.Where(af =>
            (documentMatchRegexes.Count == 0 && Path.GetFileNameWithoutExtension(af.FileName).Contains(Path.GetFileNameWithoutExtension(document.name)))
            || (documentMatchRegexes.ContainsKey(document.name) && System.Text.RegularExpressions.Regex.IsMatch(Path.GetFileNameWithoutExtension(af.FileName), documentMatchRegexes[document.name]))).OrderBy(af => af.Order).FirstOrDefault();
        }

        /// <summary>
        /// Return whether all Crm recipient/s (signer/s) may be embedded. 
        /// </summary>
        /// <param name="envelopeid"></param>
        /// <param name="crmRecipients"></param>
        /// <returns></returns>
        public async Task<(bool IsPossibleToEmbedAll,string NotPossibleToEmbedAlias)> CanEmbedAllRecipients(string envelopeid, IEnumerable<RecipientQuery> crmRecipients)
        {
            // Returns (false, null) when the recipients cannot be read. That result differs from
            // (true, "") for an envelope with no embeddable signers.
            APIResponse res = await GetAsync("api/envelopes/" + envelopeid + "/recipients").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var recipients = JsonConvert.DeserializeObject<Recipients>(res.ResponseStr);

                return CanEmbedAllRecipientsInternal(GetMatchedRecipients(crmRecipients, recipients.items));

            }

            return (false,null);
        }

        public async Task<Envelope> GetEnvelope(string envelopeid)
        {
            // Returns the parsed envelope, or null when the request fails or the body is empty.
            APIResponse res = await GetAsync($"api/envelopes/{envelopeid}").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                return JsonConvert.DeserializeObject<Envelope>(res.ResponseStr);
            }
            return null;
        }

        public async Task<(bool Result, string ApiErrorMessage)> CancelEnvelope(string envelopeid, string emailBodyCancelled)
        {
            // Sends the given cancellation email body. Returns (true, null) only when the response
            // has a body, otherwise false with the logged error.
            APIResponse res = await PostAsJsonAsync($"api/envelopes/{envelopeid}/cancel", new
            {
                emailBody = emailBodyCancelled
            }).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                return (true, null);
            }
            return (false, res.ErrorMessage);
        }

        public async Task<Recipient> GetRecipient(String envelopeid, String recipientid)
        {
            // Returns the parsed recipient, or null on failure.
            APIResponse res = await GetAsync($"api/envelopes/{envelopeid}/recipients/{recipientid}").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                return JsonConvert.DeserializeObject<Recipient>(res.ResponseStr);
            }
            return null;
        }

        public async Task<EnvelopeTemplate> GetEnvelopeTemplate(String envelopeTemplateUri)
        {
            // Takes a path rather than an id and passes it unchanged to GetAsync, so it resolves
            // against the base address.
            APIResponse res = await GetAsync(envelopeTemplateUri).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                return JsonConvert.DeserializeObject<EnvelopeTemplate>(res.ResponseStr);
            }
            return null;
        }

        /// <summary>
        /// Requests one embedded signing URL covering every signer and approver, whatever their
        /// status. Returns the URL and their comma-joined names, or (null, null) when either
        /// request fails.
        /// </summary>
        public async Task<(string url, string recipientname)> GetSignURLForAllSigners(String envelopeid, string returnUrl = null)
        {
            APIResponse res = await GetAsync($"api/envelopes/" + envelopeid + "/recipients").ConfigureAwait(false);

            Recipients recipients = null;
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                recipients = JsonConvert.DeserializeObject<Recipients>(res.ResponseStr);
            }
            if (recipients == null)
                return (null, null);

            string[] recipientsuri = recipients.items.Where(r => r.role == "signer" || r.role == "approver").Select(r => $"/api/envelopes/{envelopeid}/recipients/{r.id}").ToArray();
            // returnUrl is sent only when non-empty, so the server falls back to its own default
            // otherwise.
            object body = string.IsNullOrEmpty(returnUrl)
                ? new { recipients = recipientsuri }
                : new { recipients = recipientsuri, returnUrl = returnUrl };

            res = await PostAsJsonAsync($"api/envelopes/{envelopeid}/embed/signing", body).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var response = JsonConvert.DeserializeObject<UrlResponse>(res.ResponseStr);
                Log.Debug("Embed URL pro all recipients:{UrlResponse}", response?.url);
                return ((response.url, String.Join(',', recipients.items.Where(r => r.role == "signer" || r.role == "approver").Select(r => r.name))));
            }

            return (null, null);
        }

        /// <summary>
        /// Takes the first unsigned signer or approver by signing order. It requests an embed URL
        /// only when that recipient's query entry has Embed set. Returns null in every other case,
        /// including when the next signer is not embedded.
        /// </summary>
        public async Task<Tuple<String, Recipient>> GetSignUrlForNextRecipient(string envelopeid, List<RecipientQuery> crmRecipients, string returnUrl = null)
        {
            APIResponse res = await GetAsync($"api/envelopes/{envelopeid}/recipients").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                var recipients = JsonConvert.DeserializeObject<Recipients>(res.ResponseStr);
                var recipient = recipients.items.Where(r => (r.role == "signer" || r.role == "approver") && r.status != "signed").OrderBy(r => r.signingOrder).FirstOrDefault();
                var crmrecipient = crmRecipients.FirstOrDefault(crm => crm.Alias == recipient?.alias);
                if (recipient != null && crmrecipient != null && crmrecipient.Embed)
                {
                    // Without a return URL the embed request is sent with no body at all.
                    if (string.IsNullOrEmpty(returnUrl))
                        res = await PostAsync($"api/envelopes/{envelopeid}/recipients/{recipient.id}/embed").ConfigureAwait(false);
                    else
                        res = await PostAsJsonAsync($"api/envelopes/{envelopeid}/recipients/{recipient.id}/embed", new
                        {
                            returnUrl
                        }).ConfigureAwait(false);

                    if (!string.IsNullOrEmpty(res.ResponseStr))
                    {
                        var response = JsonConvert.DeserializeObject<UrlResponse>(res.ResponseStr);
                        Log.Debug("Embed URL pro {recipientAlias}:{UrlResponse}", recipient.alias, response?.url);
                        return new Tuple<String, Recipient>(response.url, recipient);
                    }
                }

            }

            return null;
        }

        public async Task<byte[]> DownloadDocumentsAsync(String envelopeid, string outputmode, string language)
        {
            //output: signable_documents,attached_documents,recipient_attachments
            var url = $"api/envelopes/{envelopeid}/download?" +
                $"output={outputmode}&include=signable_documents,attached_documents,recipient_attachments,audit_log&include_log=true&document_name_id=false&log_name_envelope=false&language={language}";
            return await GetByteArrayAsync(url).ConfigureAwait(false);
        }
        /// <summary>
        /// Returns a map from key to (bytes, is-PDF). The audit log is stored under "audit_log" and
        /// each matched document under its attachment's file name. Throws InvalidOperationException
        /// when the envelope's document list cannot be read.
        /// </summary>
        public async Task<Dictionary<string, Tuple<byte[], bool>>> DownloadDocumentsIndividuallyAsync(String envelopeid, string language, List<AttachmentFile> attachmentFiles, Dictionary<string, string> documentMatchRegexes)
        {
            Dictionary<string, Tuple<byte[], bool>> res = new Dictionary<string, Tuple<byte[], bool>>();

            //by default api/envelopes/{id}/download?output=signable_documents,attached_documents,recipient_attachments,log returns application/zip content.
            //in order to get application/pdf content the individual documents must be downloaded
            var urllog = $"api/envelopes/{envelopeid}/download?" +
                $"output=only_log&include=audit_log&include_log=true&document_name_id=false&log_name_envelope=false&language={language}";
            var log = await GetByteArrayAsync(urllog).ConfigureAwait(false);
            // The audit log is flagged as PDF without checking its content, and stored even when
            // the download returned null.
            res["audit_log"] = new Tuple<byte[], bool>(log, true);//PDF true;
            APIResponse r = await GetAsync("api/envelopes/" + envelopeid + "/documents").ConfigureAwait(false);
            Documents d = null;
            if (!string.IsNullOrEmpty(r.ResponseStr))
            {
                d = JsonConvert.DeserializeObject<Documents>(r.ResponseStr); 
            }
            if (d == null)
                throw new InvalidOperationException($"Failed to read the documents of Digisign envelope {envelopeid}: {r.ErrorMessage}");
            // An empty dictionary selects the name-containment rule in both matching helpers.
            var fakeDocumentMatchRegex = new Dictionary<string, string>();
            var matchedDocuments = GetDocumentsMatchingAttachments(d, attachmentFiles, fakeDocumentMatchRegex);
            foreach (var document in matchedDocuments)
            {
                // Never null here, because the document was selected by the same rule. If two
                // documents map to the same attachment, the later download overwrites the earlier
                // entry.
                AttachmentFile attachment = GetAttachmentFileMatchingDocument(document, attachmentFiles, fakeDocumentMatchRegex);//this may produce documents that are not signed
                var url = $"api/envelopes/{envelopeid}/documents/{document.id}/download";
                var bytes = await GetByteArrayAsync(url).ConfigureAwait(false);
                res[attachment.FileName] = new Tuple<byte[], bool>(bytes, document.file.mimeType == "application/pdf");
            }
            return res;
        }
        private async Task<APIError> GetLastAPIError()
        {
            // Asks the request log for the account's requests with status 400 or higher, newest
            // first (%5BGTE%5D is the encoded "[GTE]"). It does not look up errors itself, which
            // avoids recursion, and asks for messages in the current UI language.
            APIResponse res = await GetAsync("api/account/requests?status%5BGTE%5D=400&order[createdAt]=desc", true, true).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(res.ResponseStr))
            {
                try
                {
                    var apiError = new APIError();
                    var requests = JsonConvert.DeserializeObject<Requests>(res.ResponseStr);
                    // Returns null when the log request fails or holds no items. Only the newest
                    // entry is used.
                    if (requests.items != null && requests.items.Length > 0)
                    {
                        var request = requests.items[0];
                        // The entry is serialized back to JSON, kept for logging, and parsed again
                        // as Request to reach the response body.
                        apiError.ResponseJson = JsonConvert.SerializeObject(request);
                        if (!string.IsNullOrEmpty(apiError.ResponseJson))
                        {
                            var errorRequest = JsonConvert.DeserializeObject<Request>(apiError.ResponseJson);
                            StringBuilder message = new StringBuilder();
                            if (errorRequest.responseBody.violations != null)
                            {
                                foreach (var violation in errorRequest.responseBody.violations)
                                {
                                    // Each violation adds "title:path:values ". Example: title
                                    // "Invalid", path "name", parameters {a:1, b:2} gives
                                    // "Invalid:name:1,2 ".
                                    message.Append($"{violation.title}:{violation.propertyPath}:{string.Join(",", violation.parameters.Values)} ");
                                }

                                apiError.ViolationMessage = message.ToString();
                            }
                            else//Generic error              
                                apiError.ViolationMessage = errorRequest.responseBody.title + " " + errorRequest.responseBody.detail;
                        }


                        return apiError;
                    }
                }
                catch (Exception ex)
                {
                    // A parse failure returns an error whose ViolationMessage is null, so callers
                    // get a null ErrorMessage.
                    return new APIError() { ResponseJson = "Failed to parse Digisign API error '" + ex.Message + "'" };
                }


            }
            return null;
        }

        private async Task<APIResponse> PostAsJsonAsync(String method, object param)
        {
            Log.Debug(method);
            Log.Debug(param?.ToString() ?? "null");
            var response = await _client.PostAsJsonAsync(method, param).ConfigureAwait(false);
            // A 401 triggers one re-authentication and one retry. If InitClient fails, the 401
            // response falls through to the failure path.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
                if (await InitClient(ApiServer, AccessKey, SecretKey).ConfigureAwait(false))
                    response = await _client.PostAsJsonAsync(method, param).ConfigureAwait(false);
            }
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                Log.Debug(res);
                return new APIResponse(res);
            }

            // The failure path reads the account's newest failed request, logs it, and passes its
            // violation text to the caller.
            Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
            var apiError = await GetLastAPIError().ConfigureAwait(false);
            if (apiError != null)
                Log.Error(apiError.ResponseJson);

            return new APIResponse(null, apiError?.ViolationMessage );
        }

        /// <summary>
        /// Same retry and error handling as PostAsJsonAsync, but the POST carries no body.
        /// </summary>
        private async Task<APIResponse> PostAsync(String method)
        {
            Log.Debug(method);
            var response = await _client.PostAsync(method, null).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
                if (await InitClient(ApiServer, AccessKey, SecretKey).ConfigureAwait(false))
                    response = await _client.PostAsync(method, null).ConfigureAwait(false);
            }
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                Log.Debug(res);
                return new APIResponse(res);
            }

            Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
            var apiError = await GetLastAPIError().ConfigureAwait(false);
            if (apiError != null)
                Log.Error(apiError.ResponseJson);
            return new APIResponse(null, apiError?.ViolationMessage);
        }

        /// <summary>
        /// Same retry and error handling as PostAsJsonAsync, for PUT requests.
        /// </summary>
        private async Task<APIResponse> PutAsJsonAsync(String method, object param)
        {
            Log.Debug(method);
            Log.Debug(param?.ToString() ?? "null");
            var response = await _client.PutAsJsonAsync(method, param).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
                if (await InitClient(ApiServer, AccessKey, SecretKey).ConfigureAwait(false))
                    response = await _client.PutAsJsonAsync(method, param).ConfigureAwait(false);
            }
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                Log.Debug(res);
                return new APIResponse(res);
            }
            Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
            var apiError = await GetLastAPIError().ConfigureAwait(false);
            if (apiError != null)
                Log.Error(apiError.ResponseJson);
            return new APIResponse(null, apiError?.ViolationMessage);
        }

        private async Task<APIResponse> PostAsyncMultiPart(String method, AttachmentFile attachment)
        {
            Log.Debug(method);
            Log.Debug(attachment?.ToString() ?? "null");
            // The multipart content uses a fixed boundary string.
            var multipartContent = new MultipartFormDataContent("----foobar");

            using var fileStream = new MemoryStream(attachment.Content);
            using var streamContent = new StreamContent(fileStream);
            streamContent.Headers.ContentType = new MediaTypeHeaderValue(attachment.ContentType);

            // The uploaded file name is the contract attachment id plus the original extension.
            // Example: id 42 and "offer.pdf" give "42.pdf".
            multipartContent.Add(streamContent, "file", $"{attachment.ContractAttachmentId}{Path.GetExtension(attachment.FileName)}");

            var response = await _client.PostAsync(method, multipartContent).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
                if (await InitClient(ApiServer, AccessKey, SecretKey).ConfigureAwait(false))
                    response = await _client.PostAsync(method, multipartContent).ConfigureAwait(false);
            }
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                Log.Debug(res);
                return new APIResponse(res);
            }

            Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
            var apiError = await GetLastAPIError().ConfigureAwait(false);
            if (apiError != null)
                Log.Error(apiError.ResponseJson);
            return new APIResponse(null, apiError?.ViolationMessage);
        }

        /// <summary>
        /// Set dontCallGetLastError to skip the error-log lookup; GetLastAPIError sets it on its
        /// own query. setAcceptLanguage adds a per-call language header that is removed again after
        /// the first request.
        /// </summary>
        private async Task<APIResponse> GetAsync(String method, bool dontCallGetLastError = false, bool setAcceptLanguage = false)
        {
            Log.Debug(method);

            if (setAcceptLanguage)
            {
                //Translations are available on API calls all across the platform. You can set them up by adding the accept-language HTTP header
                //to an API call according to standard RFC 7231 sec 5.3.5. If this header isn't set or the locale isn't available, the default
                //one set in your account apply.
                //Adding the preferred language to the API call would not work for us, as this header could be different with respect to every single request.
                //In order to get the specific time in a specific language this header is set to the preferred signer language (prefered language could be stored in the CRM recipient table)
                string language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                // Example: UI culture "de" with default "en" sends "de,en". When both are "de",
                // only "de" is sent.
                string lang = language + (DefaultLanguage != language ? (","+DefaultLanguage) : "");
                _client.DefaultRequestHeaders.Add("Accept-Language", lang);
            }
            var response = await _client.GetAsync(method).ConfigureAwait(false);

            if (setAcceptLanguage)
            {
                _client.DefaultRequestHeaders.Remove("Accept-Language");
            }

            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
                if (await InitClient(ApiServer, AccessKey, SecretKey).ConfigureAwait(false))
                    response = await _client.GetAsync(method).ConfigureAwait(false);
            }
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                Log.Debug(res);
                return new APIResponse(res);
            }
            Log.Warning("{method}:{statuscode} {reasonphrase}", method, response.StatusCode, response.ReasonPhrase);
            // When the lookup is skipped, the failure result carries neither a body nor an error
            // message.
            if (!dontCallGetLastError)
            {
                var apiError = await GetLastAPIError().ConfigureAwait(false);
                if (apiError != null)
                    Log.Error(apiError.ResponseJson);

                return new APIResponse(null, apiError?.ViolationMessage);
            }
            return new APIResponse(null);
        }
        /// <summary>
        /// Unlike the other helpers, this one does not retry on 401. Any exception is caught,
        /// logged together with the newest request-log error, and turned into a null result.
        /// </summary>
        private async Task<byte[]> GetByteArrayAsync(String method)
        {
            Log.Debug(method);
            try
            {
                return await _client.GetByteArrayAsync(method).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to get byte array from {method}", method);
                var apiError = await GetLastAPIError().ConfigureAwait(false);
                if (apiError != null)
                {
                    Log.Error(apiError.ViolationMessage);
                    Log.Error(apiError.ResponseJson);
                }
            }
            return null;
        }
    }
}
