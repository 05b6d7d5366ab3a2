/*
 * A list-based filter contract that returns the orders to export from a given list.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

public interface IExportMiddleware
{
    List<TransferOrderDto> ListOrdersForExport(List<TransferOrderDto> orders);
}
