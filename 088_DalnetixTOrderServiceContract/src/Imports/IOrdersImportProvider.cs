/*
 * Parses an order file into an OrderImportResult, and saves lists of orders asynchronously with
 * integer progress reports and an integer result.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Dalnetix.TOrder.Service.Contract.Imports;

namespace Dalnetix.TOrder.Service.Contract.Imports
{
    public interface IOrdersImportProvider
    {
        OrderImportResult Import(string filename);
        Task<int> SaveOrders(List<TransferOrderDto> orders, IProgress<int> progress);
        
    }
}
