/*
 * Builds the channel for a notification event by loading the event's ChannelClass name with
 * Type.GetType and calling its parameterless constructor; a missing name, an unknown type or a
 * type that is not an IChannel throws.
 */
using System;

namespace Welvolor.Notification;

public class ChannelFactory : IChannelFactory
{
    public virtual IChannel GetChannel(INotificationEvent ne, IDataAdapter data)
    {
        var typename = ne.ChannelClass ?? throw new ArgumentNullException("ChannelClass", "Channel not specified");
        var ret = Activator.CreateInstance(Type.GetType(typename) ?? throw new ArgumentOutOfRangeException("typename", typename, "Invalid channel type"));

        return (ret as IChannel) ?? throw new ArgumentOutOfRangeException("typename", typename, "Specified type is not a channel");
    }
}
