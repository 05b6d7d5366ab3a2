/*
 * Sends a push notification about a form as a state-machine step. The event and template names
 * come from the constructor and `SetParams`, and the recipients come from the process context.
 * Each notification is tagged with the form's Id. If `SetParams` never supplies a template name,
 * `_templateName` stays null when `Send` is called.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Notification.Push.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine
{
    public class PushNotificationAction : DalnetixAction<FormProcess>
    {

        private readonly IPushNotificationService _pushNotificationService;

        private string _eventName;

        private string _templateName;

        public string NotificationSubscriptionRoleName { get; set; }

        public PushNotificationAction(string eventname, IPushNotificationService pushNotificationService)
        {
            _pushNotificationService = pushNotificationService;
            _eventName = eventname;
        }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            if (!string.IsNullOrEmpty(parameters))
            {
                // The expected format is "event;template". With "Approved;Tpl" both names are set.
                // With ";Tpl" the event keeps its constructor value, because empty parts are
                // skipped. Text without a ';' is ignored. Parts after the second are not read.
                string[] strs = parameters.Split(';');
                if (strs.Length >= 2)
                {
                    if (!string.IsNullOrEmpty(strs[0]))
                    {
                        _eventName = strs[0];
                    }
                    if (!string.IsNullOrEmpty(strs[1]))
                    {
                        _templateName = strs[1];
                    }
                }
            }
        }

        protected async override Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            var dto = context.Form;
            var targets = context.GetTargets();
            // With no targets, nothing is sent and the action still finishes as done with the
            // unchanged form.
            if (targets == null)
            {
                return Welvolor.StateMachine.AbstractAction.Done(dto);
            }
            await _pushNotificationService.Send(_eventName, _templateName, targets, NotificationSubscriptionRoleName,
                    (w => FillNotificationWrapper(w, dto)), null).ConfigureAwait(false);
            return Welvolor.StateMachine.AbstractAction.Done(dto);
        }

        /// <summary>
        /// Used as the callback passed to `Send`; it links the notification to the form through the
        /// Eforms entity type and the form's Id.
        /// </summary>
        private static void FillNotificationWrapper(PushNotificationWrapper wrapper, FormDto dto)
        {
            wrapper.RelatedEntityType = EntityType.Eforms;
            wrapper.RelatedEntityId = dto.Id;
        }
    }
}
