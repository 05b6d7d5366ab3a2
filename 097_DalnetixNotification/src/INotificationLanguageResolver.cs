/*
 * Maps an optional recipient user id to the language used for rendering.
 */
using System;

namespace Dalnetix.Notification
{
    public interface INotificationLanguageResolver
    {
        string Resolve(Guid? recipientUserId);
    }
}
