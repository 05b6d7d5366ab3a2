/*
 * Lazily yields only orders dated today or earlier. It compares the date part against local
 * DateTime.Today, so time of day does not matter.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

public class SkipFutureOrders : IOrderPreprocessor
{
    public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
    {
        foreach (var o in orders)
        {
            if (o.Date.Date <= DateTime.Today)
            {
                yield return o;
            }
        }
    }
}
