/*
 * Resolves a notification's channel by the event's ChannelClass name. It uses the service locator
 * when the locator holds an object with that name, and otherwise falls back to the base factory.
 * Any failure is logged with the name and rethrown.
 */
using Dalnetix.Core.ServiceLocator;
using Serilog;
using Welvolor.Notification;

namespace Dalnetix.Notification
{
    public class SpringChannelFactory : ChannelFactory
    {

        private static readonly ILogger Log =
            Serilog.Log.ForContext<SpringChannelFactory>();

        public override IChannel GetChannel(INotificationEvent ne, IDataAdapter data)
        {
            var channel = ne.ChannelClass;

            try
            {
                return Locator.ContainsObject(channel)
                    ? Locator.Get<IChannel>(channel)
                    : base.GetChannel(ne, data);
            }
            catch
            {
                Log.Error("Channel not found {0}", channel);
                // A bare throw keeps the original exception and stack trace.
                throw;
            }
        }
    }
}
