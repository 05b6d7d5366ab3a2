/*
 * Picks the delivery channel for a notification event and its data adapter.
 */
namespace Welvolor.Notification
{
    public interface IChannelFactory
    {
        IChannel GetChannel(INotificationEvent ne, IDataAdapter data);
    }

}
