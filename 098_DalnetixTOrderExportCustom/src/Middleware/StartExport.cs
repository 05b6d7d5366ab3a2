/*
 * Starts the distributor export for each order and passes on only the orders for which the
 * handler's StartExportToDistributor action returned true. An order whose action throws is logged
 * and dropped. Because the method is an iterator, each action runs only as the caller enumerates
 * the result.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class StartExport :IOrderPreprocessor
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<StartExport>();
        private readonly GenericOrderHandler _orderHandler;
        
        public StartExport(GenericOrderHandler orderHandler)
        {
            _orderHandler = orderHandler;
        }
        
        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            foreach (var o in orders)
            {
                var r = false;
                try
                {
                    r = _orderHandler.PerformAction(o, ExportAction.StartExportToDistributor);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex, ex.Message);
                }

                if (r)
                {
                    yield return o;
                }
            }
        }
    }
}
