/*
 * Push hub contract for creating device handles, registering and unregistering devices, and
 * syncing their tags. It also sends notifications, either from a prepared message or from plain
 * text with optional user, related entity and tag filters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnetix.Core.Dto;

namespace Dalnetix.Notification
{
    public interface INotificationHub
    {
        Task<string> CreateHandle(string handle = null);
        Task<DeviceRegistration> RegisterDevice(DeviceRegistration deviceUpdate);
        Task<OperationResultDto> SyncTags(DeviceRegistration deviceUpdate);
        Task<DeviceRegistration> UnregisterDevice(string handle);
        Task<OperationResultDto> SendNotification(PushNotificationMessage msg);
        Task<OperationResultDto> SendNotification(string message, string userFromName, string title = null, Guid? user = null, string relEntity = null, Guid? relEntityId = null, IList<NotificatonTag> tags = null);
    }
}
