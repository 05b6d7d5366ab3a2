/*
 * Bundles a token with its recipient, id and name as SMS message data.
 */
namespace Dalnetix.Notification.Sms.Contract
{
    public class SmsNotificationWrapper : ISmsMessageData
    {
        public AuthorizationToken AuthorizationToken { get; set; }
        public string Token { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string To { get; set; }

        /// <summary>
        /// Copies the code string out of token, so token must not be null, and later changes to
        /// token.Token do not show up in Token.
        /// </summary>
        public static SmsNotificationWrapper Create(AuthorizationToken token, string to, string id, string name)
        {
            return new SmsNotificationWrapper()
            {
                AuthorizationToken = token,
                Token = token.Token,
                To = to,
                Id = id,
                Name = name
            };
        }
    }
}
