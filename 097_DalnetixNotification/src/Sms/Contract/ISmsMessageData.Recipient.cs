/*
 * Declares a settable To string for SMS message data.
 */
namespace Dalnetix.Notification.Sms.Contract
{
    public interface ISmsMessageData
    {
        string To { get; set; }
    }
}
