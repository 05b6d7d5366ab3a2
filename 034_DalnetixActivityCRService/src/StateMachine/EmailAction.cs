/*
 * Sends a configured notification event when a transition runs this action. The event name comes
 * from the action's parameter string. At run time the activity's owner name is filled in, and the
 * email goes to the current user's employee address plus their superiors' addresses. The current
 * user is set as reply-to.
 */
using Welvolor.Notification;
using Welvolor.StateMachine;

using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class EmailAction : ActivityAction
    {
        public string EventName { get; set; }
        public virtual INotification Notification { get; set; }
        public virtual IManageOrgStructureService ManageOrgStructure { get; set; }
        public virtual ISecurityService SecurityService { get; set; }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            // The whole parameter string is taken as the event name, with no splitting.
            EventName = parameters;
        }
        protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
        {
            ActivityDto activity = context.Activity;

            ActivityNotificationWrapper wrapper = ActivityNotificationWrapper.Create(activity);
            UserDto owner = SecurityService.GetUser(activity.OwnerId);
            if (owner != null)
            {
                // OwnerName is overwritten only when the owner lookup finds a user; otherwise it
                // keeps its previous value.
                activity.OwnerName = owner.Name;
            }

            UserDto currentUser = SecurityService.CurrentUser;

            var currentEmployee = ManageOrgStructure.GetEmployee(currentUser.Id);
            var superior = ManageOrgStructure.GetSuperior(currentUser.Id, true, true);

            List<EmailAddress> to = new List<EmailAddress>();

            EmailAddress emailAddress = EmailAddress.Create(currentEmployee.Email);

            to.Add(emailAddress);
            to.AddRange(superior.Select(x => EmailAddress.Create(x.PrintName, x.Email)));
            // Duplicates are removed before empty addresses are filtered out. As a result, an
            // employee or superior with no email adds no recipient.
            to = to.Distinct().ToList();

            to = to.Where(x => !string.IsNullOrEmpty(x.Address)).ToList();

            EmailNotificationEvent emailEvt = Notification.GetEvent(EventName) as EmailNotificationEvent;
            emailEvt.To = to;
            // Reply-to is set only when the current employee has an email, and it reuses the same
            // address object as the first recipient.
            if (!string.IsNullOrEmpty(currentEmployee.Email))
            {
                emailEvt.ReplyTo = new List<EmailAddress>();
                emailEvt.ReplyTo.Add(emailAddress);
            }

            Notification.Notify(emailEvt, wrapper);

            return Task.FromResult(AbstractAction.Done(activity));
        }
    }
}
