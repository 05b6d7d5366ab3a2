/*
 * Webhook contract with an async list by envelope id and a nullable recipient id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IWebhookDao : IDao<Webhook>
	{
		Task<IList<Webhook>> ListByEnvelopeAndRecipientAsync(Guid envelopeId, Guid? recipientId);

	}
}
