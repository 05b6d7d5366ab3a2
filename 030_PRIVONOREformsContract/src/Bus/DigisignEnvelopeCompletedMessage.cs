/*
 * A bus message that reports a completed signing envelope for a contract. It carries the envelope
 * id, the contract id and the time the message was created.
 */
using PRIVONOR.Core.Messaging;
using System;

namespace PRIVONOR.Eforms.Contract.Bus
{
    public class DigisignEnvelopeCompletedMessage : BasicMessage
    {
        public string EnvelopeId { get; set; }
        public Guid ContractId { get; set; }
        public DateTime DateCreated { get; set; }

        public DigisignEnvelopeCompletedMessage()
        {
            DateCreated = DateTime.Now;
        }

        /// <summary>
        /// Chaining to this() means this constructor also stamps DateCreated with local time.
        /// </summary>
        public DigisignEnvelopeCompletedMessage(string envelopeId, Guid contractId) : 
            this()
        {
            EnvelopeId = envelopeId;
            ContractId = contractId;
        }

        /// <summary>
        /// The topic is fixed, and the empty setter discards any assigned value.
        /// </summary>
        public override string Topic { get => "digisignenvelope.completed"; set { } }
    }
}
