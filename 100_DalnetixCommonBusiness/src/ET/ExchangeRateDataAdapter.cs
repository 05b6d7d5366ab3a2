/*
 * Supplies the exchange-rate enumeration table by converting every record that ExchangeRateDao
 * lists with MoneyExt.CreateDto.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Business.ET
{
	public class ExchangeRateDataAdapter : IEnumerationDataAdapter<ExchangeRateDto>
	{
		public IDao<Domain.ExchangeRate> ExchangeRateDao { get; set; }

		public IEnumerable<ExchangeRateDto> GetData()
		{
			// ToList runs the conversion here instead of handing the caller a deferred query.
			return ExchangeRateDao.List().Select(MoneyExt.CreateDto).ToList();
		}
	}
}
