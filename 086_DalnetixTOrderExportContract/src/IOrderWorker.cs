/*
 * A periodic job contract: a run interval in minutes and a transactional work step that returns
 * orders.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.TOrder.Export.Contract;

public interface IOrderWorker
{
    int IntervalInMinutes { get; }

    [Transaction]
    IEnumerable<TransferOrderDto> DoWork();
}
