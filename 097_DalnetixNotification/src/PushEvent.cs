/*
 * A push-channel event whose Clone copies the event settings into a new PushEvent and gives the
 * copy its own recipient list (or null), so changing the clone's recipients leaves the original
 * untouched.
 */
using System.Linq;
using Welvolor.Notification;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Created for push notifications
    /// </summary>
    public class PushEvent : ChannelEvent
    {
        public override INotificationEvent Clone()
        {
            var clone = new PushEvent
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
