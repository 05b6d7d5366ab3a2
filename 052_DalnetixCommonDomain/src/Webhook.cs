/*
 * Record of a webhook event for an envelope, with its time, event and status strings, and optional
 * recipient and contract ids; the constructor sets type number 184.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Webhook : BaseObject
    {
        public Webhook()
        {
            BeTypeNumber = 184;
        }

        public virtual Guid Id { get; set; }

        public virtual Guid EnvelopeId { get; set; }

        public virtual Guid? RecipientId { get; set; }

        public virtual DateTime Time { get; set; }

        public virtual string Event { get; set; }

        public virtual string Status { get; set; }

        public virtual Guid? ContractId { get; set; }

        public virtual string Recipient { get; set; }
    }
}
