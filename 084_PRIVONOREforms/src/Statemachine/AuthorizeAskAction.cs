/*
 * Runs SMS authorization over two passes of the same form process. On the first pass there is no
 * confirmation key. ImInnerExecute generates a token for the form, sends it by SMS to a phone
 * number read from the form, stores the token, and the action returns a pending SMSAUTH user
 * action. On the next pass, the entered code is validated against the stored token. On success the
 * signature fields are stamped and saved and PrintAndStore is set. Every other path sets
 * SkipNextAction when the process supports it.
 */
using Welvolor.Templates;
using Welvolor.StateMachine;
using Welvolor.Notification;
using Dalnetix.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Dalnetix.Notification;
using Newtonsoft.Json;
using Serilog;
using Spring.Util;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using System.ComponentModel.DataAnnotations;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Common.Dto.Helper;
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Statemachine
{
    public class AuthorizeAskAction : DalnetixAction<FormProcess>
    {
        public string EventName { get; set; }
        public virtual INotification Notification { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual ITokenManager TokenManager { get; set; }
        protected IFormValueProcessor FormValueProcessor { get; set; }
        protected IEformService EformService { get; set; }

        public string ConfirmKey { get; set; } = "AUTHORIZATION_CODE";

        public AuthorizeAskAction(string eventname, INotification notification, ITokenManager tokenManager, IFormValueProcessor valueProcessor, IEformService eformService)
        {
            this.EventName = eventname;
            this.Notification = notification;
            this.TokenManager = tokenManager;
            this.FormValueProcessor = valueProcessor;
            this.EformService = eformService;
        }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            // If the process does not implement IUserConfirmationProcess, the cast gives null, so
            // no code is checked and the action goes straight to sending an SMS.
            var ctx = context as IUserConfirmationProcess;
            if (ctx != null && ctx.HasConfirmationKey())
            {
                var validation = ValidateCode(ctx.GetConfirmationKey(), context);
                if (validation.IsValid)
                {
                    // PrintAndStore is set only on this path, after the code has been accepted and
                    // the stamped values saved.
                    context.PrintAndStore = true;
                    return Task.FromResult(Done(context.Data));
                }
                // A rejected code fails with the first message of the validation result, which is
                // null when the result has no messages.
                ctx.SkipNextAction = true;
                return Task.FromResult(Fail(validation.Messages.FirstOrDefault()));
            }

            if (ctx != null) ctx.SkipNextAction = true;

            if (!ImInnerExecute(context))
            {
                return Task.FromResult(Fail("Nepodařilo se odeslat sms."));
            }
            return Task.FromResult<IActionResult>(new UserActionActionResult(
                    new UserAction("SMSAUTH", new System.Guid(context.Id)))
            { State = ResultState.Pending });
        }

        private TokenValidationResult ValidateCode(string userConfirmationKey, FormProcess context)
        {
            var token = new AuthorizationToken();
            token.Token = userConfirmationKey;
            token.Id = context.Id.ToLowerInvariant();
            var validationResult = TokenManager.Validate(token, System.DateTime.Now);

            if (validationResult.IsValid)
            {
                // The phone number is taken from the form, as when the code was sent.
                token.To = FormatPhoneNumber(GetPhoneNumber(context.CurrentForm));
                // The stamped text records the date, the phone number, the entered code and the
                // form number.
                FormValueProcessor.TranslateAndSetValue(context.CurrentForm, "PODPIS_ZAJEMCE", $"Autorizováno SMS dne {System.DateTime.Now:dd.MM.yyyy}, tel. číslo: {token.To}, aut. kód: {token.Token}, č. formuláře: {context.Form.Number}");
                var poradColl = FormValueProcessor.Translate(context.CurrentForm, "ID_PORADCE");
                FormFieldValueDto pord = poradColl.FirstOrDefault();
                // This is the same fixed adviser ID that AuthorizeAction uses when ID_PORADCE is
                // missing or empty.
                string poradce = "06665560";
                if (pord != null && !string.IsNullOrEmpty(pord.Value))
                {
                    poradce = pord.Value;
                }
                FormValueProcessor.TranslateAndSetValue(context.CurrentForm, "PODPIS_PORADCE", $"Podepsáno SMS dne {System.DateTime.Now:dd.MM.yyyy}, ID poradce: {poradce}");
                // The stamped values are persisted here straight away, whereas AuthorizeAction
                // only copies CurrentForm into Form.
                EformService.SaveValues(context.CurrentForm);
            }

            return validationResult;
        }

        /// <summary>
        /// Returns false, without storing a token, when no phone number is found or when EventName
        /// does not resolve to an SmsEvent. The token id is the lower-cased form id that
        /// ValidateCode later looks up. The token is stored only after Notify has returned.
        /// </summary>
        protected bool ImInnerExecute(FormProcess context)
        {
            var dto = context.Form;
            var token = TokenManager.GenerateToken();
            token.Id = dto.Id.ToString().ToLowerInvariant();
            string to = GetPhoneNumber(context.CurrentForm);
            to = FormatPhoneNumber(to);
            token.To = to;
            if (to == null)
            {
                return false;
            }
            var smsDto = SmsNotificationWrapper.Create(token, to, dto.Number, dto.TypeName);

            var evt = Notification.GetEvent(EventName);

            if (evt is SmsEvent)
            {
                Notification.Notify(evt, smsDto);
                TokenManager.Store(token);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefixes +42 to a number that starts with a single 0, so 0123456789 becomes
        /// +420123456789. Numbers starting with 00, numbers with any other first digit, and null or
        /// empty input are returned unchanged.
        /// </summary>
        private string FormatPhoneNumber(string to)
        {
            var result = to;
            if (!string.IsNullOrEmpty(to))
            {
                if (to[0] == '0' && to[1] != '0')
                {
                    result = "+42" + to;
                }
            }

            return result;
        }

        private string GetPhoneNumber(FormDto dto)
        {
            // A TELEFON entry found on the form wins. If no work phone is set, PhoneWork3 is
            // returned as it is, and a null result makes ImInnerExecute return false without
            // sending anything.
            FormFieldValueDto telVal = FormValueProcessor.Translate(dto, "TELEFON").FirstOrDefault();
            // The work phones are used only when the form has no TELEFON value at all; the first
            // non-empty one of them is returned.
            if (telVal == null && !string.IsNullOrEmpty(dto.Person.Address.PhoneWork1))
            {
                return dto.Person.Address.PhoneWork1;
            }
            if (telVal == null && !string.IsNullOrEmpty(dto.Person.Address.PhoneWork2))
            {
                return dto.Person.Address.PhoneWork2;
            }
            if (telVal == null)
            {
                return dto.Person.Address.PhoneWork3;
            }

            // A TELEFON entry is returned even when its Value is empty.
            return telVal.Value;
        }
    }
}
