/*
 * Narrows the stock list from the base class's lookup to entries whose date falls on the current
 * local calendar day.
 */
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Serilog;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    public class AllianceStockPdk : AlliancePdk
    {
        /// <summary>
        /// Only the distributor, date, institution code and cache flag are passed on to the base
        /// lookup; the other parameters have no effect here.
        /// </summary>
        public override List<StockInfoDto> GetStockInfo(Guid? distributorId = default(Guid?), DateTime? date = default(DateTime?), string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = default(Guid?))
        {
            // Only the day part is compared, so an entry stamped late yesterday is dropped while
            // one from any time today is kept.
            return base.GetStockInfo(distributorId, date, distributorInstitutionCode, noCache).Where(s => s.Date.Date == DateTime.Today).ToList();
        }
    }
}
