/*
 * Contract for a channel that delivers rendered notification data for an event.
 */
namespace Welvolor.Notification
{
    public interface IChannel
    {
        void Send(object data, INotificationEvent ne, IDataAdapter da);

    }
}
