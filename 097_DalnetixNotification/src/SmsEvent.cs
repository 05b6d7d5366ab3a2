/*
 * An SMS-channel event whose Clone copies the event settings into a new SmsEvent with its own
 * recipient list (or null), leaving the original's recipients unaffected.
 */
using System.Linq;
using Welvolor.Notification;

namespace Dalnetix.Notification
{
    public class SmsEvent : ChannelEvent
    {
        public override INotificationEvent Clone()
        {
            var clone = new SmsEvent
            {
                Id = Id,
                Template = Template,
                Config = Config,
                DataAdapterClass = DataAdapterClass,
                ChannelClass = ChannelClass,
                To = To?.ToList()
            };

            return clone;
        }
    }
}
