using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// The client's list of notices. Changes are announced by <see cref="NotificationListChanged"/>
    /// on the thread that made them; readers lock <see cref="Notifications"/> while they copy it.
    /// </summary>
    public class NotificationManager
    {
        private static readonly Lazy<NotificationManager> _instance = new Lazy<NotificationManager>(() => new NotificationManager());

        public static NotificationManager Instance => _instance.Value;

        protected NotificationManager()
        {
        }

        /// <summary>The notices, oldest first. Lock the list itself while reading it.</summary>
        public List<Notification> Notifications { get; } = new List<Notification>();

        public event EventHandler<NotificationListChangedEventArgs> NotificationListChanged;

        /// <summary>
        /// Adds the notice; a singleton notice first replaces any notice of its type already listed.
        /// </summary>
        public void AddNotification(Notification notification)
        {
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            List<Notification> replaced;
            lock (Notifications)
            {
                replaced = notification.IsSingleton
                    ? Notifications.Where(n => n.GetType() == notification.GetType()).ToList()
                    : new List<Notification>();
                foreach (var old in replaced)
                {
                    Notifications.Remove(old);
                }
                Notifications.Add(notification);
            }

            foreach (var old in replaced)
            {
                OnChanged(old, false);
            }
            OnChanged(notification, true);
        }

        public void RemoveNotification(Notification notification)
        {
            bool removed;
            lock (Notifications)
            {
                removed = Notifications.Remove(notification);
            }
            if (removed)
            {
                OnChanged(notification, false);
            }
        }

        /// <summary>Removes every notice of the given type (subtypes included).</summary>
        public void RemoveNotifications(Type notificationType)
        {
            List<Notification> removed;
            lock (Notifications)
            {
                removed = Notifications.Where(notificationType.IsInstanceOfType).ToList();
                foreach (var notification in removed)
                {
                    Notifications.Remove(notification);
                }
            }
            foreach (var notification in removed)
            {
                OnChanged(notification, false);
            }
        }

        protected virtual void OnChanged(Notification notification, bool isAdded)
        {
            NotificationListChanged?.Invoke(this, new NotificationListChangedEventArgs(notification, isAdded));
        }
    }
}
