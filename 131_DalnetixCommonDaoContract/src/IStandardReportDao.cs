/*
 * Standard report contract with a lookup by key, lists per user, async web report lists, and stock
 * dashboard data and detail.
 */
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IStandardReportDao : IDao<StandardReport>
	{
		StandardReport FindByKey(string reportkey);		
		IList<StandardReport> ListForUser(Guid userid);
		Task<IList<WebReportsResult>> WebreportsForUser(Guid userId, bool showAll, CancellationToken cancel);
		/// <summary>
		/// Same as the other overload plus a ReportListScope; both take a CancellationToken and
		/// return a Task.
		/// </summary>
		Task<IList<WebReportsResult>> WebreportsForUser(Guid userId, bool showAll, ReportListScope scope, CancellationToken cancel);
		IList<StockDashboardResult> GetStockDashboardData(DateTime date, IList<Guid> brandIds, IList<Guid> distrIds);
		IList<StockDashboardResult> GetStockDashboardDetail(DateTime date, Guid productId, Guid distrId);
	}
}
