/*
 * Runs one contract state-machine step for SMS authorization, which either sends a code or checks
 * one the user typed back. When no input is present under ConfirmKey, it finds the person's
 * company work phone, generates a token tied to the contract id, fills the SMS template from
 * SQL-backed placeholders, sends it, and asks for the code. When input is present, it validates
 * the token. On success it renders a note template and saves the note to the contract. On failure
 * it asks again and shows the validation messages. Whenever input is requested, SkipNextAction
 * holds the process on this step.
 */
using Welvolor.Notification;
using Welvolor.StateMachine;
using Welvolor.Templates;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Notification;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Contract.Service.StateMachine
{
    public class SMSAuthorizeAction : ContractAction
    {
        /// <summary>
        /// Used both to generate and to validate tokens, so both passes must use the same value.
        /// </summary>
        private const string TokenSource = "SMSAuthorizeAction";
        public IContractNoteService ContractNoteService { get; set; }
        public ITokenAuditService TokenAuditService { get; set; }
        public PrintTemplateSettingsProvider PrintTemplateSettingsProvider { get; set; }
        public ISQLRunnerDao SQLRunnerDao { get; set; }

        public ISecurityService SecurityService { get; set; }

        public IPersonSearchService PersonSearchService { get; set; }
        public virtual INotification Notification { get; set; }

        public ITemplateManager TemplateManager { get; set; }

        public virtual ITokenManager TokenManager { get; set; }

        public ITemplateProcessor TemplateProcessor { get; set; }

        public INotificationLanguageResolver NotificationLanguageResolver { get; set; }

        public string EventName { get; set; } = "AuthorizationSms";
        /// <summary>
        /// Serves as the key the returned input request carries and as the key searched for in
        /// UserInputs, which links the two passes.
        /// </summary>
        public string ConfirmKey { get; set; } = "SMS_AUTHORIZATION_CODE";


        /// <summary>
        /// Chooses between the confirmation pass and the send pass by whether any user input
        /// carries ConfirmKey; all paths return completed tasks.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default(CancellationToken))
        {
            IUserConfirmationProcess process = context;
            if (context.UserInputs != null && context.UserInputs.Any(i => i.Key == ConfirmKey))
            {
                // Only the first input with ConfirmKey is used; any further matches are ignored.
                var userInput = context.UserInputs.Where(i => i.Key == ConfirmKey).First();

                var AuthorizationToken = new AuthorizationToken();
                AuthorizationToken.Source = TokenSource;
                AuthorizationToken.Id = userInput.Id;
                AuthorizationToken.Token = userInput.DataFromUser;
                AuthorizationToken.AuditId = userInput.AuditId;
                // This timestamp is later printed as the confirmation date in the note.
                AuthorizationToken.IssueDate = DateTime.Now;

                // The token is validated against the current time, so an expired code fails here
                // and goes to the retry branch.
                var validationResult = TokenManager.Validate(AuthorizationToken, DateTime.Now);
                if (validationResult.IsValid)
                {
                    var TokenAudit = TokenAuditService.FindTokenAudit(AuthorizationToken.AuditId);
                    var TokenAuditItem = TokenAudit.Items.FirstOrDefault(i => i.UserData == TokenAudit.Token);

                    var Event = Notification.GetEvent(EventName);
                    // The note uses the event's template name with "Note" appended, and its
                    // placeholder values come from the queries assigned to that template.
                    var noteObject = GetXSLTDataByPrintTemplateSQLQuery(context.Contract.Id, TokenAudit.Recipient, Event.Template + "Note", AuthorizationToken);
                    // Dates use a day.month.year format with 24-hour time, so the note shows both
                    // when the code was sent and when it was confirmed.
                    noteObject.ObjectDictionary.Add("TokenConfirmationDate", AuthorizationToken.IssueDate.ToString("dd.MM.yyyy HH:mm:ss"));
                    noteObject.ObjectDictionary.Add("TokenGenerationDate", TokenAudit.TokenDate.ToString("dd.MM.yyyy HH:mm:ss"));
                    noteObject.ObjectDictionary.Add("AuditId", TokenAudit.Id.ToString());

                    var processingInfo = new DalnetixProcessingInfo();
                    processingInfo.ApplyRecipientLanguage(NotificationLanguageResolver);

                    var document = TemplateProcessor.RenderDocument(Event.Template + "Note", noteObject, processingInfo);
                    // Rendered output may be bytes, decoded as UTF-8, or a string; any other type
                    // yields null.
                    var note = document.Data is byte[] data ?
                        Encoding.UTF8.GetString(data) :
                        document.Data as string;
                    this.ContractNoteService.SaveNoteToContract(context.Contract.Id, "VERIFICATION_NOTE", "SMS", note);
                    return Task.FromResult(AbstractAction.Done(context.Contract));
                }
                else
                {
                    // Failed validation keeps the process on this step and asks for the code again
                    // instead of advancing.
                    process.SkipNextAction = true;
                    var TokenAudit = TokenAuditService.FindTokenAudit(AuthorizationToken.AuditId);
                    string retryRequiredKey = ConfirmKey;
                    string retryRequiredKeyValue = context.Contract.Id.ToString();
                    Guid retryAuditId = AuthorizationToken.AuditId;
                    string retryRequiresInputMessage = string.Format(Service.Resources.SR.SmsInfoMsg, AnonymizePhoneNumber(TokenAudit.Recipient));
                    // Multiple validation messages are joined with commas; with none, the error
                    // text is empty.
                    string errorMessage = validationResult.HasMessages ? string.Join(",", validationResult.Messages) : string.Empty;
                    DateTime retrySent = TokenAudit.TokenDate;
                    // The window is measured from the original send time, so a retry does not
                    // extend it; a code sent at 14:00 still expires at 14:10.
                    DateTime retryValidUntil = TokenAudit.TokenDate.AddMinutes(10);
                    // Echoes the masked recipient the client sent back rather than masking the
                    // number again.
                    string retryConfirmation = userInput.AnonymizedRecipient;
                    return Task.FromResult<IActionResult>(new UserInputActionResult(new UserInput(retryRequiredKey, retryRequiredKeyValue, null, retryAuditId, retryRequiresInputMessage, errorMessage, retrySent, retryValidUntil, retryConfirmation))
                    {
                        State = ResultState.OK
                    });
                }
            }

            // Send pass: reached only when no input carries ConfirmKey.
            if (process != null)
            {
                process.SkipNextAction = true;
            }
            

            string phoneNumber = GetPhoneNumber(context.Contract);
            phoneNumber = FormatPhoneNumber(phoneNumber);


            // A missing phone (null from the lookup or empty after formatting) fails the step with
            // an "error|"-prefixed message.
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return Task.FromResult<IActionResult>(new ActionResult {
                    Messages = new List<string> { "error|" + Service.Resources.SR.CouldtSendValidationSMSBecauseNoPhoneDefined },
                    State = ResultState.Failed
                });
            }

            var SMSEvent = Notification.GetEvent(EventName);
            // The event must be an SmsEvent because its Template is read through a cast further
            // down.
            if (!(SMSEvent is SmsEvent))
            {
                return Task.FromResult<IActionResult>(new ActionResult {
                    Messages = new List<string> { "error|" + Service.Resources.SR.CouldtSendValidationSMSBecauseSMSMisconfigured },
                    State = ResultState.Failed
                });
            }

            // The token is keyed on the lowercase contract id string.
            AuthorizationToken token = TokenManager.GenerateToken(TokenSource, (context.Contract.Id.ToString().ToLowerInvariant()));
            var smsObject = GetXSLTDataByPrintTemplateSQLQuery(context.Contract.Id, phoneNumber, ((SmsEvent)SMSEvent).Template, token);


            // The recipient language is applied before Notify, so the SMS is rendered in that
            // language.
            smsObject.ProcessingInfo = new DalnetixProcessingInfo();
            smsObject.ProcessingInfo.ApplyRecipientLanguage(NotificationLanguageResolver);
            Notification.Notify(SMSEvent, smsObject);

            string requiredKey = ConfirmKey;
            string requiredKeyValue = context.Contract.Id.ToString();
            Guid auditId = token.AuditId;
            string requiresInputMessage = string.Format(Service.Resources.SR.SmsInfoMsg, AnonymizePhoneNumber(phoneNumber));
            DateTime sent = token.IssueDate;
            // The input request tells the client the code is valid for ten minutes from issue,
            // matching the retry branch.
            DateTime validUntil = token.IssueDate.AddMinutes(10);
            string confirmation = AnonymizePhoneNumber(phoneNumber);
            return Task.FromResult<IActionResult>(new UserInputActionResult(new UserInput(requiredKey, requiredKeyValue, null, auditId, requiresInputMessage, null, sent, validUntil, confirmation))
            {
                State = ResultState.OK
            }); ;
        }

        private SmsObjectDictionarySerializableWrapper GetXSLTDataByPrintTemplateSQLQuery(Guid contractId, string to, string templateName, AuthorizationToken token)
        {
            SmsObjectDictionarySerializableWrapper smsObject = new SmsObjectDictionarySerializableWrapper(token, to, new Dictionary<string, object>());
            List<PrintTemplateSettingDto.DatabaseQuery> databaseQueries = new List<PrintTemplateSettingDto.DatabaseQuery>();

            var template = TemplateManager.GetTemplate(templateName);
            databaseQueries = PrintTemplateSettingsProvider.Settings.TemplatesToQueryAssignment["Contract"].Where(i => i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.Sms && (!i.TemplateId.HasValue || i.TemplateId == new Guid(template.Id))).Select(i => i.DatabaseQuery).Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.Dataset).ToList();
            var parameters = new Dictionary<string, Tuple<Type, object>>() {
                { "@contractId", new Tuple<Type, object>(typeof(Guid), contractId) },
            };


            // Each query builds a new wrapper and overwrites the previous one, so only the last
            // query's placeholders reach the template. If no query matches, the method returns
            // a wrapper with no placeholders.
            foreach (var item in databaseQueries)
            {
                var array = SQLRunnerDao.ToList<PlaceholderValueWithReplace>(item.Sql, parameters).ToList();
                // ToDictionary throws if a query returns the same placeholder twice.
                var dictionary = array.ToDictionary(v => v.Placeholder, v => (object)v.FormatedValue());
                smsObject = new SmsObjectDictionarySerializableWrapper(token, to, dictionary);
            }



            return smsObject;
        }

        /// <summary>
        /// Removes only spaces; null or empty input is returned unchanged, so the caller's empty
        /// check still applies.
        /// </summary>
        private string FormatPhoneNumber(string to)
        {
            var re = to;

            if (string.IsNullOrEmpty(to) == false)
            {
                re = re.Replace(" ", "");
            }
            return re;

        }



        /// <summary>
        /// Searches for the contract's person and returns the PhoneWork1 of the first result whose
        /// address type is Company, or null when there are no results, no company address, or an
        /// empty number.
        /// </summary>
        private string GetPhoneNumber(ContractDto dto)
        {
            var persons = PersonSearchService.Search(new PersonSearchFilterDto
            {
                PersonId = dto.Person.Id,
                TargetGroupOnly = false
            }, null, null, true);
            if (persons.TotalItems == 0)
            {
                return null;
            }
            Guid typeId = AddressTypes.ET[AddressTypes.MapEnum(AddressTypes.AddressTypeEnum.Company)].Id;
            var person = persons.CurrentData.FirstOrDefault(w => w.Address.AddressTypeId == typeId);

            if (!string.IsNullOrEmpty(person?.Address?.PhoneWork1))
            {
                return person.Address.PhoneWork1;
            }

            return null;
        }

        /// <summary>
        /// Masks the middle digits. Null or empty gives nine X characters. Lengths below 8 are
        /// fully masked. Lengths 8–9 keep the first 2 and last 3 characters. Longer numbers keep
        /// the first 4 and last 3.
        /// </summary>
        private static string AnonymizePhoneNumber(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return new string('X', 9);
            }


            if (phoneNumber.Length < 8)
            {
                return new string('X', phoneNumber.Length);
            }

            if (phoneNumber.Length < 10)
            {
                // For "123456789" (length 9), four characters are removed at index 2, giving
                // "12789"; then four X are inserted, giving "12XXXX789".
                return phoneNumber.Remove(2, phoneNumber.Length - 2 - 3).Insert(2, new string('X', phoneNumber.Length - 5));
            }

            // For "012345678901" (length 12), five characters are removed at index 4, and five X
            // are inserted, giving "0123XXXXX901".
            return phoneNumber.Remove(4, phoneNumber.Length - 4 - 3).Insert(4, new string('X', phoneNumber.Length - 7));
        }
    }


}
