/*
 * Supplies the current notifications as a list and raises Changed with a single NotificationInfo;
 * the levels run from 1 to 3.
 */
using System;
using System.Collections.Generic;

namespace dalnetix.Client.Presentation.Shell
{
    public interface INotificationSource
    {
        IReadOnlyList<NotificationInfo> GetNotifications();

        event EventHandler<NotificationInfo> Changed;
    }

    public enum NotificationLevel
    {
        Information = 1,
        ActionRequired = 2,
        Error = 3,
    }
}
