/*
 * Exception raised when a notification's event, adapter or channel cannot be found.
 */
namespace Welvolor.Notification
{
    public class NotificationException : Exception
    {
        public NotificationException() : base() { }
        public NotificationException(string msg) : base(msg) { }
    }
}
