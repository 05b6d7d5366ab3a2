/*
 * Audits push notifications under "Administration"/"NotifyPush" after turning the payload's "Data"
 * entry into text. Failures are logged instead of thrown.
 */
using Welvolor.Notification;
using Dalnetix.Audit.Contract;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using Dalnetix.Notification.Settings;
using Serilog;
using System;
using System.Linq;

namespace Dalnetix.Notification
{
    public class DalnetixPushNotificationPersister : INotificationPersistenceSupport
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixPushNotificationPersister>();

        public IAuditService AuditService { get; set; }

        public NotificationSettingsProvider NotificationSettings { get; set; }

        public INotificationEvent GetEvent(string nevent)
        {
            // Copies the settings into a list before searching and yields the Clone of the first
            // matching event, or null.
            return NotificationSettings.Settings.ToList().FirstOrDefault(x => x.Id == nevent)?.Clone();
        }

        public void Store(INotificationEvent ne, IDataAdapter da, bool sent, object data)
        {
            try
            {
                if (data is PersistentData notificationData && notificationData.ContainsKey("Data"))
                {
                    var attachmentData = notificationData["Data"];
                    // Byte data is decoded as UTF-8, a string is kept as is, and any other value
                    // is replaced by null.
                    notificationData["Data"] = attachmentData is byte[] bytes ? System.Text.Encoding.UTF8.GetString(bytes) : attachmentData as string;
                }

                AuditService.Audit("Administration", "NotifyPush", data);
            }
            catch (Exception error)
            {
                Log.Error(error, "Creating audit for the Push notification failed");
            }
        }
    }
}
