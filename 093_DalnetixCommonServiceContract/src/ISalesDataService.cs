/*
 * Contract for sales data queries. It returns a DataTable of chosen columns and can be cancelled
 * by token, exports a result to Excel through a template, and looks up promo products for org
 * units.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto.SalesData;

namespace Dalnetix.Common.Service.Contract;

public interface ISalesDataService
{
    DataTable Search(SalesDataSearchDto search, List<string> columns, CancellationToken token = default);
    byte[] ExportToExcel(Guid templateId, SalesDataSearchDto search, object searchResult);
    List<Guid> GetPromoProductsForOrgUnits(IEnumerable<Guid> orgUnits, IEnumerable<Guid> productGroupTypes);
}
