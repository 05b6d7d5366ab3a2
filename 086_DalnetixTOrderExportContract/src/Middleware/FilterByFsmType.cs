/*
 * Keeps only orders whose FSM type id equals AllowedFsmType, a protected property set within the
 * class hierarchy. Filtering runs lazily through LINQ Where.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

public class FilterByFsmType : IOrderPreprocessor
{
    protected Guid AllowedFsmType { get; set; }

    public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders) => orders.Where(o => o.FSMType.Id == AllowedFsmType);
}
