/*
 * Looks up notification events in the settable Events list, returning a clone of the first event
 * whose Id matches, or null when none does; Store keeps nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Welvolor.Notification;

namespace dalnetix.Notifications.Emails
{
    public class DalnetixSLNotificationPersister : INotificationPersistenceSupport
    {
        public IList<EmailNotificationEvent> Events { get; set; }

        public INotificationEvent GetEvent(string nevent)
        {
            var result = Events.FirstOrDefault((x) => x.Id == nevent)?.Clone();
            return result;
        }

        public void Store(INotificationEvent ne, IDataAdapter da, bool sent, object data)
        {
        }

    }
}
