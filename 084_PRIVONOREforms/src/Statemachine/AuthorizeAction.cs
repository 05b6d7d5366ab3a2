/*
 * Checks an authorization code the user entered and, when it is accepted, stamps the form's
 * signature fields. InnerExecuteAsync validates only when the process carries confirmation keys.
 * ValidateCode builds a token from the entered key and the lower-cased process id, and asks
 * ITokenManager to validate it at the current time. When the token is valid, it writes the
 * applicant and adviser signature texts through IFormValueProcessor and copies CurrentForm into
 * Form, so the stamped form is the one the process carries on.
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
using Newtonsoft.Json;
using Serilog;
using Spring.Util;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using Dalnetix.Notification;
using System.ComponentModel.DataAnnotations;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Common.Dto.Helper;
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Statemachine
{
    public class AuthorizeAction : DalnetixAction<FormProcess>
    {
        public string EventName { get; set; }
        public virtual INotification Notification { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual ITokenManager TokenManager { get; set; }
        protected IFormValueProcessor FormValueProcessor { get; set; }

        public AuthorizeAction(string eventname, INotification notification, ITokenManager tokenManager, IFormValueProcessor valueProcessor)
        {
            this.EventName = eventname;
            this.Notification = notification;
            this.TokenManager = tokenManager;
            this.FormValueProcessor = valueProcessor;
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            // Without any confirmation keys there is nothing to check, so the action fails with no
            // message. A code that does not validate fails with a message instead.
            if (context != null && context.UserConfirmationKeys != null && context.UserConfirmationKeys.Count > 0)
            {
                    if (ValidateCode(context.GetConfirmationKey(), context))
                    {
                        return Task.FromResult(Done(context.Data));
                    } else
                    {
                        return Task.FromResult(Fail("Neplatný kod."));
                    }
            }

            return Task.FromResult(Fail());
        }

        private bool ValidateCode(string userConfirmationKey, FormProcess context)
        {
            var token = new AuthorizationToken();
            token.Token = userConfirmationKey;
            // The id is lower-cased in the same way AuthorizeAskAction lower-cases the form id of
            // the token it stores.
            token.Id = context.Id.ToLowerInvariant();
            var validationResult = TokenManager.Validate(token, System.DateTime.Now);

            if (validationResult.IsValid)
            {
                FormValueProcessor.TranslateAndSetValue(context.CurrentForm, "PODPIS_ZAJEMCE", $"Autorizováno SMS dne {System.DateTime.Now:dd.MM.yyyy}");
                var poradColl = FormValueProcessor.Translate(context.CurrentForm, "ID_PORADCE");
                FormFieldValueDto pord = poradColl.FirstOrDefault();
                // This fixed adviser ID is used when the form has no ID_PORADCE value or when the
                // first value is empty.
                string poradce = "06665560";
                if (pord != null && !string.IsNullOrEmpty(pord.Value))
                {
                    poradce = pord.Value;
                }
                FormValueProcessor.TranslateAndSetValue(context.CurrentForm, "PODPIS_PORADCE", $"Podepsáno SMS, {context.CurrentForm.OwnerName}, ID: {poradce} dne {System.DateTime.Now:dd.MM.yyyy}");
                // Form is replaced by the stamped CurrentForm here; nothing in this action saves
                // the values itself.
                context.Form = context.CurrentForm;
            }

            return validationResult.IsValid;
        }
    }
}
