using System;
using System.Linq;
using System.Threading;
using PRIVONOR.Core.Messaging;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES;

/// <summary>
/// Message published for an order in the "Saved" state.
/// Carries the order id and the constants used by the consumer.
/// </summary>
public class ZalrolinSavedOrderMessage : BasicMessage
{
    public Guid OrderId { get; set; }
    public ZalrolinEsConstants Constants { get; set; }

    public override string Topic
    {
        get => "zalrolin.saved.order";
        // Setter intentionally ignores assignments so the topic stays fixed for routing, even if a
        // serializer writes it.
        set { }
    }

    /// <summary>
    /// Parameterless constructor allows creation by deserialization before properties are assigned.
    /// </summary>
    public ZalrolinSavedOrderMessage() { }

    public ZalrolinSavedOrderMessage(Guid orderId, ZalrolinEsConstants constants)
    {
        OrderId = orderId;
        Constants = constants;
    }
}

/// <summary>
/// Consumer reacting to an order in the "Saved" state.
/// Processing is strictly serial (no concurrency).
/// </summary>
public class ZalrolinSavedOrderConsumer : BaseMessageConsumer<ZalrolinSavedOrderMessage>
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinSavedOrderConsumer>();

    private readonly IManageOrderService _orderService;
    private readonly ZalrolinEsHelper _helper;
    /// <summary>
    /// Single-permit semaphore makes Consume run one message at a time, even across concurrent
    /// calls on this instance.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);

    public ZalrolinSavedOrderConsumer(IManageOrderService orderService, ZalrolinEsHelper helper)
    {
        _orderService = orderService;
        _helper = helper;
    }

    public override object Consume(ZalrolinSavedOrderMessage msg)
    {
        Log.Information("Processing saved order {Id}", msg.OrderId);

        // Acquired before reading the order, so the state check and action cannot interleave with
        // another message.
        _gate.Wait();
        try
        {
            var order = _orderService.GetOrder(msg.OrderId, false, false);
            var savedState = order.State.Id;
            var correctStateId = ZalrolinEsConstants.Channels
                .FirstOrDefault(x => x.ChannelId == order.Channel?.Id)?.CorrectStateId;

            // Only act when the order is in the state expected for its channel.
            if (correctStateId == null || correctStateId != savedState)
            {
                Log.Information("Processing saved order {Id} failed - state {state} not valid for channel {channel}",
                    msg.OrderId, order.State.Id, order.Channel?.Id);
                // Returns true so a mismatched state counts as handled rather than as a failure.
                return true;
            }

            var newStateId = _helper.PerformActionForStandardOrder(msg.Constants, order, false);
            // Publishes only on an actual state change; an action leaving the state unchanged
            // sends no notice.
            if (newStateId != savedState)
            {
                Bus.Publish(TOrderChangedMessage.Single(order.Id, newStateId, 0));
            }
        }
        finally
        {
            // Released in finally so an exception does not leave later messages blocked forever.
            _gate.Release();
        }

        return true;
    }
}
