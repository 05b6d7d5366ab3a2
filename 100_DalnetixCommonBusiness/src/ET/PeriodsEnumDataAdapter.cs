/*
 * Supplies the period enumeration table from PeriodDao, limited to one period type when
 * PeriodTypeKey is set and covering all periods when it is null.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Business.ET
{
	public class PeriodsEnumDataAdapter : IEnumerationDataAdapter<PeriodDto>
	{
		public IPeriodDao PeriodDao { get; set; }

    public string PeriodTypeKey { get; set; }

    [Transaction(ReadOnly = true)]
		public IEnumerable<PeriodDto> GetData()
		{
      var list = PeriodTypeKey != null ? PeriodDao.ListPeriods(PeriodTypeKey) : PeriodDao.List();
      // Periods are sorted by DateFrom, and each one's zero-based position in that order is passed
      // to CreateDto.
      return list.OrderBy(x=>x.DateFrom).Select((x,i)=>x.CreateDto(i)).ToList();
		}
	}
}
