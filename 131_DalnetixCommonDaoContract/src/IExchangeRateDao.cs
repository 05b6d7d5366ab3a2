/*
 * Adds ExchangeRate searches by optional date and currency, by currency alone and with paging,
 * plus a rate lookup for a currency pair at an optional date.
 */
using System.Collections.Generic;

using System;

using Dalnetix.Common.Domain;

using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IExchangeRateDao : IDao<ExchangeRate>
    {
        IList<ExchangeRate> Search(DateTime? date, string currency);
        IList<ExchangeRate> Search(string currency);
        PagedDataDto<ExchangeRate> SearchWithPaging(DateTime? date, string currency, PagingInfoDto paging, SortingInfoDto sorting);
        ExchangeRate GetRate(DateTime? date, string currencyFrom, string currencyTo);
    }

}
