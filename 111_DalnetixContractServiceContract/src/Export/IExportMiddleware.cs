/*
 * Defines an export step that receives a list of contracts and returns a list, plus start, success
 * and error action values.
 */
using Dalnetix.Contract.Service.Contract.Dto;
using System.Collections.Generic;
namespace Dalnetix.Contract.Service.Contract.Export
{
    public enum ExportAction
    {
        Start,
        Success,

        Error
    }
    public interface IExportMiddleware
    {
        List<ContractDto> Invoke(List<ContractDto> list);
    }
}
