/*
 * Starts SMS authorization for a form: it creates a token keyed by the form id, then gets the
 * phone number through SmsHelper and normalizes it. It sends the notification configured under
 * EventName and stores the token. On success the state machine gets a pending SMSAUTH user action.
 * A missing phone number or a non-SMS event gives a failed result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Notification;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Notification;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Validation;
using Welvolor.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SmsAuthorizationAction : DalnetixAction<FormProcess>
    {
        /// <summary>
        /// Name passed to Notification.GetEvent; the event it resolves to must be an SmsEvent, or
        /// execution fails.
        /// </summary>
        public string EventName { get; set; } 
        public virtual INotification Notification { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual ITokenManager TokenManager { get; set; }
        public IFormValueProcessor FormValueProcessor { get; }


        public SmsAuthorizationAction(string eventname, INotification notification, ITokenManager tokenManager,
            IFormValueProcessor valueProcessor)
        {
            EventName = eventname;
            Notification = notification;
            TokenManager = tokenManager;
            this.FormValueProcessor = valueProcessor;
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            var form = context.Form;
            AuthorizationToken token = TokenManager.GenerateToken();
            // The token id is the form id as lowercase text, so a later lookup must use the same
            // lowercase form.
            token.Id = form.Id.ToString().ToLowerInvariant();
            
            string to = SmsHelper.GetPhoneNumber(form, FormValueProcessor);

            to = SmsHelper.FormatPhoneNumber(to);
            // FormatPhoneNumber passes null through unchanged, so this catches a form with neither
            // a TELEFON value nor a work phone.
            if (to == null)
            {
                return Task.FromResult<IActionResult>(Fail(false));
            }
            SmsNotificationWrapper wrapper =
                SmsNotificationWrapper.Create(token, to, form.Number, form.TypeName);
            INotificationEvent eventt = Notification.GetEvent(EventName);
            if (eventt is SmsEvent)
            {
                Notification.Notify(eventt, wrapper);
                // The token is stored only after Notify returns, so a throwing Notify leaves no
                // stored token.
                TokenManager.Store(token);
                return Task.FromResult<IActionResult>(new UserActionActionResult(new UserAction("SMSAUTH", new Guid(context.Id)))
                {
                    State = ResultState.Pending
                });
            }
            return Task.FromResult<IActionResult>(Fail(form));
        }
    }
}
