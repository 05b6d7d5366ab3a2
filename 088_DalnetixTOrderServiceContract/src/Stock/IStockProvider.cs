/*
 * Named stock source. GetStockInfo returns stock entries with every filter optional, including a
 * noCache switch and a backup distributor id. GetStockDistributorId maps a distributor,
 * institution and code to a stock distributor id. IStockInfoFactory hands these providers out per
 * distributor.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract.Stock
{
    public interface IStockProvider
    {
        string Name { get; }
        bool StoreExactData { get; }
        List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null);
        Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null);
    }
}
