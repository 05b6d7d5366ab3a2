/*
 * Moves each input contract through the configured Action and returns only the ones that
 * succeeded. PerformAction sends failed contracts to Error, and they are left out of the result.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Export
{
    public class SwitchStateMiddleware : BaseExportMiddleware
    {
        protected ExportAction Action { get; set; }

        protected override List<ContractDto> InvokeInternal(List<ContractDto> list)
        {
            var result = new List<ContractDto>();
            foreach (var contractDto in list)
            {
                var dto = contractDto;
                var success = PerformAction(ref dto, Action);
                // The list receives the DTO that PerformAction updated.
                if (success) result.Add(dto);
            }

            return result;
        }
    }
}
