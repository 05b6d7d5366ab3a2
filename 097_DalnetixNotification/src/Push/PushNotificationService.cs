/*
 * Sends a named push event to each recipient, one notification per user. Send first settles the
 * recipient list against the subscription role. For every user it builds a
 * PushNotificationWrapper, lets the caller's callback fill it, and attaches processing info
 * carrying the user's resolved language. It then passes the wrapper to INotification when the
 * configured event is a PushEvent. The work runs synchronously, and the count comes back as an
 * already completed task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welvolor.Notification;
using Dalnetix.Notification.Push.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Templates;

namespace Dalnetix.Notification.Push
{
    public class PushNotificationService : IPushNotificationService
    {
        private readonly ISecurityService _securityService;
        private readonly INotificationLanguageResolver _languageResolver;
        private readonly INotification  _notification;

        public PushNotificationService(
            ISecurityService securityService,
            INotificationLanguageResolver languageResolver,
            INotification notification)
        {
            _securityService = securityService;
            _languageResolver = languageResolver;
            _notification = notification;
        }
        public Task<int> Send(string eventName, string templateName, List<UserDto> targets, string subscriptionRole, Action<PushNotificationWrapper> configure, Dictionary<string, object> xsltParams)
        {
            // With no role the allowed set is empty. Explicit targets are then all removed and
            // null targets become an empty list, so the call returns 0.
            var usersInRole = subscriptionRole == null ? new List<UserDto>() : _securityService.ListUsersForRole(subscriptionRole);
            if (targets == null)
            {
                targets = usersInRole;
            }
            else
            {
                // Explicit targets are filtered in place, which changes the caller's list: only
                // users whose Id also appears among the role's users remain. For example, targets
                // A and B with role members B and C leave just B.
                targets.RemoveAll(u => usersInRole.All(r => r.Id != u.Id));
            }

            // With nothing to send, returns a completed task with 0 without looking up the event.
            if (targets.Count == 0)
            {
                return Task.FromResult(0);
            }

            var processed = 0;
            foreach (var user in targets)
            {
                var notifyItem = PushNotificationWrapper.Create(user.Id, user.Name);
                // The callback runs after Name and To are set, so it can overwrite them; a null
                // callback is skipped.
                configure?.Invoke(notifyItem);

                // The parameter dictionary is created at most once and reused for every recipient,
                // so caller-supplied entries reach each user.
                if (xsltParams == null)
                    xsltParams = new Dictionary<string, object>();

                var userLang = _languageResolver.Resolve(user.Id);
                // lang is overwritten for each user, so it matches the current recipient when the
                // processing info is built.
                xsltParams["lang"] = userLang;

                notifyItem.ProcessingInfo = new DalnetixProcessingInfo
                {
                    Lang = userLang,
                    XSLTParameters = xsltParams
                };

                // The event is fetched again for every recipient. A null result, or an event that
                // is not a PushEvent, is skipped without being counted.
                var messageEvent = _notification.GetEvent(eventName);
                if(messageEvent is PushEvent)
                {
                    if (!string.IsNullOrEmpty(templateName))
                    {
                        messageEvent.Template = templateName;
                    }
    
                    _notification.Notify(messageEvent, notifyItem);
                    // processed counts only notifications handed to Notify. An exception from
                    // Notify ends the loop and propagates straight out of Send, since no task
                    // wraps it.
                    processed++;
                }
            }

            return Task.FromResult(processed);
        }
    }

}
