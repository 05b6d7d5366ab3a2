/*
 * Notification persistence that only audits: events come from the settings provider, and Store
 * records the payload under "Administration"/"Notify".
 */
using Welvolor.Notification;
using Dalnetix.Audit.Contract;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using Dalnetix.Notification.Settings;
using Serilog;
using System.Linq;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Provide persistence for notification settings (to be used by MS notification console app)
    /// </summary>
    public class DalnetixNotificationMSPersister : INotificationPersistenceSupport
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixNotificationMSPersister>();

        public NotificationSettingsProvider NotificationSettings { get; set; }

        public IAuditService AuditService { get; set; }

        public System.Collections.Generic.IList<INotificationEvent> Events => NotificationSettings.Settings;

        public INotificationEvent GetEvent(string nevent)
        {
            // Yields the Clone of the first event with a matching Id, or null.
            return Events.FirstOrDefault(x => x.Id == nevent)?.Clone();
        }
        public void Store(INotificationEvent ne, IDataAdapter da, bool sent, object data)
        {
            // Any audit exception is caught and logged at Information level together with the text
            // of the adapter's data.
            try
            {
                AuditService.Audit("Administration", "Notify", data);
            }
            catch
            {
                Log.Information("Audit failed" + da.Data.ToString());
            }
        }
    }
}
