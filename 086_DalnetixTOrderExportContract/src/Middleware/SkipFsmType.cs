/*
 * Drops orders whose FSM type id is in the list passed to the constructor. The filter runs lazily,
 * only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

public class SkipFsmType : IOrderPreprocessor
{
    private readonly List<Guid> _skipFsmTypeIds;

    public SkipFsmType(List<Guid> skipFsmTypeIds)
    {
        _skipFsmTypeIds = skipFsmTypeIds;
    }

    public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders) => orders.Where(o=> !_skipFsmTypeIds.Contains(o.FSMType.Id));
}
