/*
 * Worker run every 60 minutes that moves orders stuck too long in a state. It reads active state
 * shifts whose PreConditionKey contains "STUCK:" followed by an hour count. For each one, it finds
 * orders in the shift's source state with no state record in that many hours. It then performs the
 * shift on them and yields each updated order. The method is an iterator, so no query or action
 * runs until the caller enumerates the result.
 */
using System.Linq.Expressions;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine.Domain;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public class StuckChecker : IOrderWorker
{
    private const string ConditionKey = "STUCK:";
    private static readonly ILogger Log = Serilog.Log.ForContext<StuckChecker>();
    private readonly IHibernateDaoSupportImpl _dao;
    private readonly IManageOrderService _orderService;
    /// <summary>
    /// Shared by every search: one page from offset 0 with int.MaxValue rows, so all matches load
    /// at once, oldest Changedate first.
    /// </summary>
    private static readonly PagingInfoDto Paging = new(0, int.MaxValue);
    private static readonly SortingInfoDto Sorting = new(nameof(ToInstance.Changedate), SortDirection.Ascending);
    public int IntervalInMinutes => 60;

    public StuckChecker(IHibernateDaoSupportImpl dao, IManageOrderService orderService)
    {
        _dao = dao;
        _orderService = orderService;
    }

    public IEnumerable<TransferOrderDto?> DoWork()
    {
        var query = _dao.GetActive<StateShift>()
            .Where(x => x.PreConditionKey.Contains(ConditionKey))
            .Select(x => new
            {
                Id = x.Id,
                StateFrom = x.StateFrom.Id, 
                PreConditionKey = x.PreConditionKey
            });

        var shiftStatesWithKeys = query.ToList();
        var states = _orderService.GetValidTransitions()
            .Select(x => x.Id)
            .ToList();
        
        foreach (var transition in shiftStatesWithKeys)
        {
            // Shifts whose id appears in GetValidTransitions are left alone here.
            if (states.Contains(transition.Id.ToString()))
            {
                continue;
            }
            // Takes the text after the first "STUCK:" up to the next '|'. For example,
            // "A|STUCK:48|B" gives "48", so hours is 48. Text that is not a number is logged and
            // the shift is skipped.
            if (!int.TryParse(transition.PreConditionKey[
                    (transition.PreConditionKey.IndexOf(ConditionKey) + ConditionKey.Length)..].Split('|')[0],
                    out int hours))
            {
                Log.Warning("Unable to get hours count from precondition {Key} for {TransitionId}", transition.PreConditionKey, transition.Id);
                continue;
            }
            // With hours 48, since is 48 hours before now, passed through ToUtcKind before it is
            // compared with stored dates.
            var since = DateTime.Now.AddHours(-hours).ToUtcKind();
            var dt = _dao.GetActive<ToInstance>();
            // Picks instances in the shift's source state with no state record dated at or after
            // since. An instance with no state records at all also matches.
            var result = dt.Where(i => i.State.Id == transition.StateFrom &&
                                       !i.InstanceStates.Any(x => x.Date >= since))
                .Select(x=>x.Id);

            var orders = _orderService.SearchOrder(new TransferOrderSearchFilterDto
            {
                OrderIds = result.ToList(),
                LoadItems = true
            }, Paging, Sorting).CurrentData;

            foreach (var order in orders)
            {
                // A failed action is logged, and that order is not yielded. The remaining orders
                // are still processed.
                var r = _orderService.PerformAction(transition.Id.ToString(), order, true);
                if (!r.IsValid)
                {
                    Log.Error("Can't perform action id: '{ActionId}' for order id: '{Id}' due to: {Msg}",transition.Id,order.Id,string.Join("\n",r.ErrorMessages));
                    continue;
                }
                yield return r.Order;
            }
        }
    }
}
