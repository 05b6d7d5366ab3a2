/*
 * Contract for saving webhook events keyed by envelope and recipient, and for asynchronously
 * fetching a status for such a pair; time arrives as a string.
 */
using System;
using System.Threading.Tasks;

namespace Dalnetix.Audit.Contract
{
    public interface IWebhookService
    {

        Task<string> GetStatusByEnvelopeAndRecipientAsync(string envelopeId, string recipientId);

        void SaveWebhook(
            string id,
            string envelopeId,
            string recipientId,
            string time,
            string @event,
            string status,
            Guid? contractId,
            string recipient
        );



    }
}
