/*
 * Exposes the single recipient that ChannelMessageDataAdapter sends an SMS to.
 */
namespace Dalnetix.Notification.Sms.Contract
{
    public interface ISmsMessageData
    {
        string To { get; set; }

    }
}
