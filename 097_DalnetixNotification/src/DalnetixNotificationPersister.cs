/*
 * Persistence that looks events up in a settable list and audits each stored notification under
 * "Administration"/"Notify".
 */
using Welvolor.Notification;
using Dalnetix.Audit.Contract;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Notification
{
    public class DalnetixNotificationPersister : INotificationPersistenceSupport
    {
        public IAuditService AuditService { get; set; }

        /// <summary>
        /// Must be assigned before GetEvent is called, which reads it directly.
        /// </summary>
        public IList<EmailNotificationEvent> Events { get; set; }

        public INotificationEvent GetEvent(string nevent)
        {
            return Events.FirstOrDefault(x => x.Id == nevent)?.Clone();
        }

        /// <summary>
        /// Audit exceptions propagate to the caller; subclasses may override this.
        /// </summary>
        public virtual void Store(INotificationEvent ne, IDataAdapter dataAdapter, bool sent, object data)
        {
            AuditService.Audit("Administration", "Notify", data);
        }
    }
}
