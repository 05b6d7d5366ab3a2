/*
 * Loads every contract in a state from which EXPORT_START can run, appends them to the incoming
 * list and returns that same list instance.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Export
{
    public class LoadMiddleware : BaseExportMiddleware
    {
        protected override List<ContractDto> InvokeInternal(List<ContractDto> list)
        {
            var states = GetStatesFor(ExportAction.Start);
            var result = ContractService.Search(null, states);
            list.AddRange(result);
            return list;
        }
    }
}
