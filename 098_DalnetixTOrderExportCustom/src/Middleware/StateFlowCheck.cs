/*
 * Stops orders that were already sent from being sent again. For the given orders it reads their
 * active state records, limited to the normal state and the override states, and orders each
 * order's records newest first. An order with no such record, or whose latest one is an override
 * state, is passed on. Any other order, whose latest relevant state is the normal one, is logged
 * and gets the StopOrdering action instead of being exported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class StateFlowCheck : IOrderPreprocessor
    
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<StateFlowCheck>();
        private readonly IHibernateDaoSupportImpl _dao;
        private readonly GenericOrderHandler _orderHandler;
        private readonly Guid _normalStateId;
        private readonly List<Guid> _overrideStatesId;

        public StateFlowCheck(IHibernateDaoSupportImpl dao, GenericOrderHandler orderHandler, Guid normalStateId, List<Guid> overrideStatesId)
        {
            _dao = dao;
            _orderHandler = orderHandler;
            _normalStateId = normalStateId;
            _overrideStatesId = overrideStatesId;
        }
        
        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            var allStates = new List<Guid>(_overrideStatesId) {_normalStateId};
            var ids = orders.Select(o => o.Id).ToList();
            var orderStatesFlow = _dao.GetActive<ToInstanceState>()
                .Where(s => ids.Contains(s.ToInstance.Id) && allStates.Contains(s.State.Id))
                .GroupBy(s => s.ToInstance.Id)
                .ToDictionary(g => g.Key, g => g.OrderByDescending(s => s.Date).Select(s => s.State.Id).ToList());
            foreach (var o in orders)
            {
                // For example, a history of normal then override, with override newest, puts
                // override first in the list, so the order is sent again; a history of override
                // then normal stops it.
                if (!orderStatesFlow.ContainsKey(o.Id) || _overrideStatesId.Contains(orderStatesFlow[o.Id][0]))
                {
                    yield return o;
                    continue;
                }
                Log.Information("Order {Id} has been already sent, skipping", o.Id);
                _orderHandler.PerformAction(o, ExportAction.StopOrdering, "No puede enviar mas veces");
            }
        }
    }
}
