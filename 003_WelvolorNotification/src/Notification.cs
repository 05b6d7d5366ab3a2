/*
 * Runs a notification. It looks up the event by name through the persister, gets a data adapter
 * and a channel from their factories, and renders the event's template with the adapter's data and
 * settings. It then sends the result through the channel and records the outcome with the
 * persister. Every missing piece throws before anything is rendered.
 */
using System.Reflection;
using PRIVONOR.Core;
using Welvolor.Templates;
using Serilog;

namespace Welvolor.Notification
{
    public class Notification : INotification
    {
        public virtual INotificationPersistenceSupport? Persister { get; set; }
        public virtual IDataAdapterFactory? DataAdapterFactory { get; set; }
        public virtual IChannelFactory? ChannelFactory { get; set; }
        public virtual ITemplateProcessor? TemplateProcessor { get; set; }

        public virtual INotificationEvent GetEvent(string nevent)
        {
            PRIVONORAssertUtils.ArgumentHasText(nevent, "event");

            // A null Persister also ends here as NotificationException, because the
            // null-conditional yields null.
            var result = this.Persister?.GetEvent(nevent)
                         ?? throw new NotificationException("Event not found.");

            return result;
        }

        public virtual void Notify(string nevent, object data)
        {
            PRIVONORAssertUtils.ArgumentHasText(nevent, "event");
            PRIVONORAssertUtils.ArgumentNotNull(data, "data");

            var ne = Persister?.GetEvent(nevent)
                     ?? throw new NotificationException("Event not found.");
            Notify(ne, data);
        }

        public virtual void Notify(INotificationEvent ne, object data)
        {
            if (ne.Template == null)
                throw new NotificationException("Event not found.");
            IDataAdapter da = DataAdapterFactory?.GetDataAdapter(ne, data)
                              ?? throw new NotificationException("Adapter not found.");

            IChannel chan = this.ChannelFactory?.GetChannel(ne, da)
                            ?? throw new NotificationException("Channel not found.");
            var success = true;
            PersistentData values = new();
            // If the data has a public Id property, its string value is stored with the record; a
            // null value is stored as an empty string.
            var idProperty = data.GetType().GetProperty("Id");
            
            if (idProperty != null)
            {
                values["Id"] = idProperty.GetValue(data)?.ToString() ?? string.Empty;
            }

            if (TemplateProcessor is null || Persister is null)
                throw new ArgumentNullException("Missing required references");

            try
            {
                var doc = TemplateProcessor.RenderDocument(ne.Template, da.Data, da.GetRenderSettings());
                chan.Send(doc.Data, ne, da);
                // Data is recorded only after Send returns, so a failed attempt is stored with Id
                // alone and success false before the exception is rethrown.
                values["Data"] = doc.Data;
            }
            catch (Exception ex)
            {
                success = false;
                Log.Error(ex, "Error occurred when sending notification");
                Persister.Store(ne, da, success, values);
                throw;
            }

            Persister.Store(ne, da, success, values);
        }
    }
}
