using System;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>One notice added to or removed from <see cref="NotificationManager"/>'s list.</summary>
    public class NotificationListChangedEventArgs : EventArgs
    {
        public NotificationListChangedEventArgs(Notification notification, bool isAdded)
        {
            Notification = notification;
            IsAddded = isAdded;
        }

        public Notification Notification { get; }

        /// <summary>True for an added notice, false for a removed one.</summary>
        public bool IsAddded { get; }
    }
}
