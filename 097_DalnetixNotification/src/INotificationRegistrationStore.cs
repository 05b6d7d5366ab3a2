/*
 * Persists device registrations and deletes a given user's handle.
 */
using System;

namespace Dalnetix.Notification
{
    public interface INotificationRegistrationStore
    {
        void Store(DeviceRegistration registration);
        void DeleteHandle(string handle, Guid userId);
    }
}
