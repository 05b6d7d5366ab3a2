/*
 * Supplies notification events from NotificationSettings. After an SMS is handled, it records the
 * message text and recipient on the matching token audit entry. Store acts only when the adapter's
 * data is an SmsObjectDictionarySerializableWrapper, and it uses that wrapper's AuditId. Any
 * exception in Store is logged and swallowed, so auditing problems never reach the sender.
 */
using Welvolor.Notification;
using Dalnetix.Audit.Contract;
using IDataAdapter = Welvolor.Notification.IDataAdapter;
using Dalnetix.Notification.Settings;
using System;
using Dalnetix.Notification.Sms;
using Dalnetix.Notification.Sms.Contract;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Dalnetix.Templates;
using Serilog;

namespace Dalnetix.Notification
{
    public class TokenAuditableDalnetixNotificationMSPersister : INotificationPersistenceSupport
    {
        private static readonly ILogger Log =
            Serilog.Log.ForContext<TokenAuditableDalnetixNotificationMSPersister>();

        public NotificationSettingsProvider NotificationSettings { get; set; }

        public ITokenAuditService TokenAuditService { get; set; }

        public IList<INotificationEvent> Events
        {
            get
            {
                return NotificationSettings.Settings;
            }
        }

        public INotificationEvent GetEvent(string nevent)
        {
            // A clone is returned so callers can change their event without changing the shared
            // settings list; an unknown Id gives null.
            return Events.FirstOrDefault(x => x.Id == nevent)?.Clone();
        }

        public void Store(INotificationEvent ne, IDataAdapter da, bool sent, object data)
        {
            try
            {
                string message;
                // Persistent data holds the message as UTF-8 bytes under "Data". Any other data is
                // used only when it is a string and is null otherwise.
                if (data is PersistentData pdata)
                {
                    message = Encoding.UTF8.GetString((byte[])pdata["Data"]);
                }
                else
                {
                    message = data as string;
                }

                if (da.Data is SmsObjectDictionarySerializableWrapper wrapper)
                {
                    Guid auditId = wrapper.AuditId;
                    string recipient = null;
                    // A recipient is only known for ChannelMessageDataAdapter, and only its first
                    // recipient is recorded; other adapters leave it null.
                    switch (da)
                    {
                        case ChannelMessageDataAdapter channelMessageDataAdapter:
                            recipient = channelMessageDataAdapter.GetRecipients().FirstOrDefault();
                            break;
                    }

                    Log.Debug("Updating token audit:{AuditId} recipient:{Recipient}", auditId, recipient);
                    TokenAuditService.UpdateTokenTextAndRecipients(auditId, message, recipient);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to audit token");
            }
        }
    }

}
