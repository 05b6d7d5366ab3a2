/*
 * Fetches an envelope's active webhooks asynchronously, optionally narrowed to one recipient.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class WebhookDao : HibernateDao<Webhook>, IWebhookDao
    {
        public async Task<IList<Webhook>> ListByEnvelopeAndRecipientAsync(Guid envelopeId, Guid? recipientId)
        {
            ICriteria c = DoGetSession().CreateCriteria<Webhook>();
            c.AddActiveFlag();
            c.Add(Restrictions.Where<Webhook>(x => x.EnvelopeId == envelopeId));
            // A null recipientId means any recipient, not webhooks whose RecipientId is null.
            if (recipientId.HasValue)
            {
                c.Add(Restrictions.Where<Webhook>(x => x.RecipientId == recipientId));
            }

            // ConfigureAwait(false) lets the rest of the method resume without the caller's
            // synchronization context.
            return await c.ListAsync<Webhook>().ConfigureAwait(false);
        }
    }
}
