/*
 * A filter step that picks, inside a Spring transaction, which of the given orders go on to
 * export.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.TOrder.Export.Contract;

public interface IOrderPreprocessor
{
    [Transaction]
    IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders);
}
