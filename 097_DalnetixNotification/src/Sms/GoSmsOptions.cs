/*
 * Holds the client id, secret and channel name settings that match GoSmsChannel's properties.
 */
namespace Dalnetix.Notification.Sms
{
    public class GoSmsOptions
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ClientChannel { get; set; }
    }
}
