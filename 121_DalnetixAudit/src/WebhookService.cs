/*
 * Records webhook notifications and reports the latest status for an envelope, optionally narrowed
 * to one recipient. Ids arrive as strings and are parsed into Guids.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Audit
{
    public class WebhookService : IWebhookService
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<WebhookService>();

        public IWebhookDao WebhookDao { get; set; }

        public async Task<string> GetStatusByEnvelopeAndRecipientAsync(string envelopeId, string recipientId)
        {
            // An empty or null recipient means no recipient filter. A malformed id makes
            // Guid.Parse throw.
            var actualRecipientId = !string.IsNullOrEmpty(recipientId)
                ? Guid.Parse(recipientId)
                : (Guid?)null;

            var webhooks =
                await WebhookDao.ListByEnvelopeAndRecipientAsync(new Guid(envelopeId), actualRecipientId)
                    .ConfigureAwait(false);

            // Picks the status of the most recent webhook by Time, or null when none exist.
            return webhooks.OrderByDescending(w => w.Time).FirstOrDefault()?.Status;
        }

        public void SaveWebhook(string id, string envelopeId, string recipientId, string time, string @event,
            string status, Guid? contractId, string recipient)
        {
            var webhook = new Webhook
            {
                Id = new Guid(id),
                EnvelopeId = new Guid(envelopeId),
                RecipientId = string.IsNullOrEmpty(recipientId) ? null : new Guid(recipientId),
                Time = DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.AdjustToUniversal),
                Event = @event,
                Status = status,
                ContractId = contractId,
                Recipient = recipient
            };

            // Save failures are logged with the webhook as JSON and not rethrown, so the caller
            // gets no error.
            try
            {
                WebhookDao.Save(webhook);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error saving webhook: '{webhook}'", JsonConvert.SerializeObject(webhook));
            }
        }
    }
}
