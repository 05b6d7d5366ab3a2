/*
 * Contracts for sending orders to a distributor. A single-order provider returns an OrderResult,
 * and a list provider exports or checks the status of whole lists inside a Spring transaction.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.TOrder.Export.Contract;

public interface ISingleExportProvider
{
    string Name { get; }

    Result.OrderResult Export(TransferOrderDto order);
}

public interface IExportProvider
{
    string Name { get; }

    [Transaction] void Export(List<TransferOrderDto> orders);

    [Transaction] void CheckStatus(List<TransferOrderDto> orders);
}
