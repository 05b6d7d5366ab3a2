/*
 * Contract for accounts, exchange rates, currencies and account geounit links, grouped into read,
 * save and delete regions. Account and rate reads are paged and sorted, and each delete takes only
 * an id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract;

public interface IMoneyService
{
    #region Read

    PagedDataDto<AccountDto> GetAccounts(string country, PagingInfoDto paging, SortingInfoDto sorting);
    PagedDataDto<ExchangeRateDto> GetRates(DateTime? date, string currency, PagingInfoDto paging, SortingInfoDto sorting);
    /// <summary>
    /// date is nullable; the rate is keyed by a from and to currency pair.
    /// </summary>
    ExchangeRateDto GetRate(DateTime? date, string currencyFrom, string currencyTo);
    IList<CurrencyDto> GetCurrencies();
    IList<AccountGeounitDto> GetAccountGeounits(Guid accountId);

    #endregion

    #region Save

    AccountDto SaveAccount(AccountDto account);
    ExchangeRateDto SaveExchangeRate(ExchangeRateDto exchangeRate);
    AccountGeounitDto SaveAccountGeounit(AccountGeounitDto geo);

    #endregion

    #region Delete

    void DeleteAccount(Guid id);
    void DeleteExchangeRate(Guid id);
    void DeleteAccountGeounit(Guid id);

    #endregion
}
