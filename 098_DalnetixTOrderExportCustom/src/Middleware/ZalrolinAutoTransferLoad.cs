using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware;
/// <summary>
/// Runs the worker and checks whether there is any transfer order that was either updated or created in the last 3 days
/// and is in its channel's correct state, then reloads it. It should fix any missing loads.
/// </summary>
public class ZalrolinAutoTransferLoad : IOrderWorker
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinAutoTransferLoad>();
    private readonly IDao<ToInstance> _dao;
    private readonly ZalrolinSavedOrderConsumer _consumer;
    public int IntervalInMinutes => 30;

    public ZalrolinAutoTransferLoad(IDao<ToInstance> dao, ZalrolinSavedOrderConsumer consumer) {
        _dao = dao;
        _consumer = consumer;
    }

    public IEnumerable<TransferOrderDto> DoWork()
    {
        var since = DateTime.Today.AddDays(-3);

        var states = ZalrolinEsConstants.Channels.Select(c => c.CorrectStateId).Distinct().ToList();

        // Selects active orders dated no later than today, changed within the last three days,
        // that have a channel and are in some channel's correct state.
        var idsWithChannel = _dao.GetActive().Where(x => x.Date.Date <= DateTime.Today && x.Changedate >= since  && x.Channel != null && states.Contains(x.State.Id)).Select(x => new {x.Id, ChannelId = x.Channel.Id, StateId = x.State.Id}).ToList();

        foreach (var row in idsWithChannel)
        {
            var constants = ZalrolinEsConstants.Channels.FirstOrDefault(c => c.ChannelId == row.ChannelId);

            if (constants == null) {
                Log.Warning("Unable to find constants for channel {Id}", row.ChannelId);
                continue;
            }

            // The states list covers every channel, so this checks that the order sits in its own
            // channel's correct state.
            if (constants.CorrectStateId == row.StateId) {
                _consumer.Consume(new ZalrolinSavedOrderMessage(row.Id, constants));
            }
        }

        // Always returns an empty list, because the reload is done through the consumer.
        return Array.Empty<TransferOrderDto>();
    }
}
