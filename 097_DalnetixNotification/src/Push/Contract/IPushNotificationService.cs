/*
 * Contract for sending a named push event to users, optionally narrowed by role. The caller
 * configures each per-recipient wrapper, and the result is a count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Notification.Push.Contract
{
    public interface IPushNotificationService
    {
        Task<int> Send(string eventName, string templateName, List<UserDto> targets, string subscriptionRole, Action<PushNotificationWrapper> configure, Dictionary<string, object> xsltParams = null);
    }
}
