/*
 * Moves orders out of one state by running a configured action on them. Each call loads at most
 * _chunk orders in _stateFrom, newest change first, and performs the _shift action on each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class ShiftState : IOrderWorker
    {
        private readonly IManageOrderService _orderService;
        private readonly int _chunk;
        private readonly Guid _stateFrom;
        private readonly Guid _shift;
        private static readonly ILogger Log = Serilog.Log.ForContext<ShiftState>();

        public int IntervalInMinutes => 10;

        public ShiftState(IManageOrderService orderService, int chunk, Guid stateFrom, Guid shift)
        {
            _orderService = orderService;
            _chunk = chunk;
            _stateFrom = stateFrom;
            _shift = shift;
        }

        public IEnumerable<TransferOrderDto> DoWork()
        {
            var result = new List<TransferOrderDto>();

            // Only the first page of _chunk orders is read; any others stay in the state for later
            // calls.
            var orders = _orderService.SearchOrder(new TransferOrderSearchFilterDto
                {
                    States = new List<Guid> { _stateFrom },
                    LoadItems = true
                }, new PagingInfoDto(0, _chunk), new SortingInfoDto("Changedate", SortDirection.Descending))
                .CurrentData
                .ToList();
            if (orders.Count == 0) return result;
            Log.Information($"Loaded {orders.Count} orders for state {_stateFrom} to shift by {_shift}");

            foreach (var order in orders)
            {
                try
                {
                    // The _shift Guid is passed as the action's string identifier.
                    _orderService.PerformAction(_shift.ToString(), order, true);
                }
                catch (Exception e)
                {
                    // A failure is logged and the loop moves on to the next order.
                    Log.Error($"Unable to perform action {_shift} on order {order.Id} - {e.Message}");
                }
            }
            
            // The list stays empty; the work is the actions performed above.
            return result;
        }
    }
}
