/*
 * Two strings, EnvelopeId and RecipientId.
 */
namespace WebClient.Mobile.Queries.Webhook
{
    public class WebhookQuery
    {
        public string EnvelopeId { get; set; }
        public string RecipientId { get; set; }
    }
}
