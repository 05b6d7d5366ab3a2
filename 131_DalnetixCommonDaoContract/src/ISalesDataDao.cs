/*
 * Sales data contract, not derived from IDao, covering sales search, summaries, deletion, saving,
 * daily totals and bulk XML insert.
 */
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto.SalesData;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ISalesDataDao 
	{
		/// <summary>
		/// Every filter defaults to null, so Search() with no arguments passes all nulls.
		/// </summary>
		IEnumerable<SalesData> Search(
			IList<Guid> institutions = null, 
			IList<Guid> distributors = null, 
			IList<Guid> products = null, 
			IList<Guid> districts = null, 
			DateTime? from = null, 
			DateTime? to = null, 
			IList<string> info1s = null);
		/// <summary>
		/// Returns a DataTable rather than SalesData; the column lists, the toStates DataTable and
		/// the CancellationToken are all required.
		/// </summary>
		DataTable Search(
			SalesDataSearchDto search, 
			Guid userId, 
			IEnumerable<string> sdColumns, 
			IEnumerable<string> institutionColumns, 
			IEnumerable<Guid> profileColumns, 
			IEnumerable<Guid> historicalProfiles, 
			IEnumerable<string> toColumns, 
			IEnumerable<string> g2nColumns, 
			IEnumerable<Guid> roles, 
			IEnumerable<string> periodColumns, 
			IEnumerable<string> productProfilesColumns, 
			DataTable toStates, 
			IList<string> personColumns, 
			IList<Guid> historicalProductGroupTypes, 
			CancellationToken token);
		IEnumerable<SalesData> SoldSummary(DateTime from, DateTime to,Guid? institutionId = null,IEnumerable<Guid> distributors = null, IList<Guid> products = null, string info1 = null);
		/// <summary>
		/// distributorId is a nullable int here, while the Search filters use Guid lists.
		/// </summary>
		void Delete(DateTime since, int? distributorId);
		void Save(IEnumerable<SalesData> sales);
		void ForceWinClientSync(DateTime from, DateTime to);		
		/// <summary>
		/// Returns decimals keyed by DateTime for one int distributor id, starting from the given
		/// date.
		/// </summary>
		Dictionary<DateTime, decimal> FindDailySales(int distributorId, DateTime from);
		bool BulkInsertXml(string xml);
		/// <summary>
		/// Returns the latest date for which sales exist, or null when there are none.
		/// </summary>
		DateTime? GetLastDayOfSales();
	}
}
