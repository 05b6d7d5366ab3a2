/*
 * Describes a message on the fixed topic "to.changed" that lists orders with their state ids and a
 * delay in minutes. Single builds a message for one order.
 */
using PRIVONOR.Core.Messaging;

namespace Dalnetix.TOrder.Service.Contract.Dto;

public class TOrderChangedMessage : BasicMessage
{
    public override string Topic
    {
        get => "to.changed";
        // The setter ignores any assigned value, so Topic always returns "to.changed".
        set { }
    }
    public List<TOrderChangedStateInfo> Orders { get; set; }
    public int DelayMinutes { get; set; }

    /// <summary>
    /// delayMinutes defaults to 0, and Orders gets exactly one entry made from id and stateId.
    /// </summary>
    public static TOrderChangedMessage Single(Guid id, Guid stateId, int delayMinutes = 0) =>
        new()
        {
            DelayMinutes = delayMinutes,
            Orders = [new TOrderChangedStateInfo { Id = id, StateId = stateId }]
        };

    public class TOrderChangedStateInfo
    {
        public Guid Id { get; set; }
        public Guid StateId { get; set; }
    }
}
