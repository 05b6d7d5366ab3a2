/*
 * Groups orders by the export provider that should send them, keying each provider to its own
 * list.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.TOrder.Export.Contract;

public interface IProviderMapper
{
    Dictionary<IExportProvider, List<TransferOrderDto>> MapToProviders(IEnumerable<TransferOrderDto> orders);
}
