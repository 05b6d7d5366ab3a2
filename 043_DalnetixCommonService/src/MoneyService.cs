/*
 * Serves accounts, exchange rates, currencies and account-to-geounit links by calling the injected
 * DAOs and turning their entities into DTOs with CreateDto. Each save method treats a DTO Id of
 * Guid.Empty as a new record and any other Id as one to load. It then copies the DTO fields onto
 * the entity, saves it and returns the DTO of the entity the DAO hands back. SaveAccount also
 * brings the account's geounit links in line with the DTO, and SaveExchangeRate ends an earlier
 * rate for the same currency pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

using Spring.Util;

namespace Dalnetix.Common.Service
{
    public class MoneyService : IMoneyService
    {
        #region Props
        public IExchangeRateDao ExchangeRateDao { get; set; }
        public IAccountDao AccountDao { get; set; }
        public IDao<AccountGeounit> AccountGeounitDao { get; set; }
        public ICurrencyDao CurrencyDao { get; set; }
        #endregion

        #region IMoneyService Members
        /// <summary>
        /// Entities are converted item by item while TotalItems is carried over, so the caller
        /// keeps the full result count for paging.
        /// </summary>
        public PagedDataDto<AccountDto> GetAccounts(string country, PagingInfoDto paging, SortingInfoDto sorting)
        {
            PagedDataDto<Account> accounts = AccountDao.SearchWithPaging(country, paging, sorting);

            return new PagedDataDto<AccountDto>(accounts.CurrentData.Select(e => e.CreateDto()).ToList(), accounts.TotalItems);
        }

        public PagedDataDto<ExchangeRateDto> GetRates(DateTime? date, string currency, PagingInfoDto paging, SortingInfoDto sorting)
        {
            PagedDataDto<ExchangeRate> Rates = ExchangeRateDao.SearchWithPaging(date, currency, paging, sorting);

            return new PagedDataDto<ExchangeRateDto>(Rates.CurrentData.Select(e => e.CreateDto()).ToList(), Rates.TotalItems);
        }

        public ExchangeRateDto GetRate(DateTime? date, string currencyFrom, string currencyTo)
        {
            ExchangeRate rate = ExchangeRateDao.GetRate(date, currencyFrom, currencyTo);

            // Returns null when no rate matches the date and currency pair.
            return rate == null ? null : rate.CreateDto();
        }

        public IList<CurrencyDto> GetCurrencies()
        {
            return CurrencyDao.List(true).Select(c => c.CreateDto()).ToList();
        }

        public IList<AccountGeounitDto> GetAccountGeounits(Guid accountId)
        {
            return AccountDao.GetGeounits(accountId).Select(ac => ac.CreateDto()).ToList();
        }

        public AccountDto SaveAccount(AccountDto dto)
        {
            Account account;
            if (dto.Id != Guid.Empty)
                account = AccountDao.Find(dto.Id, false);
            else
                account = new Account { AccountGeounits = new List<AccountGeounit>() };

            account.BankNo = dto.BankNo;
            account.Currency = dto.Currency;
            account.Swift = dto.Swift;
            account.Iban = dto.Iban;
            account.Number = dto.Number;
            account.Name = dto.Name;

            // Removes links whose geounit is missing from the DTO, both from the collection and
            // through AccountGeounitDao. The index advances only past kept links, because RemoveAt
            // shifts the next link into slot i. With links A, B, C and DTO geounits A, C, B is
            // removed at i=1, and C, now at index 1, is checked next.
            for (int i = 0; i < account.AccountGeounits.Count;)
            {
                AccountGeounit ag = account.AccountGeounits[i];
                if (dto.GeoUnits.Any(g => g.Id == ag.GeoUnit.Id))
                {
                    i++;
                    continue;
                }

                account.AccountGeounits.RemoveAt(i);
                AccountGeounitDao.Delete(ag.Id);
            }

            // Adds a link for each DTO geounit the account lacks, using a GeoUnit stub that
            // carries only the Id. A geounit listed twice in the DTO is added once.
            foreach (GeoUnitDto g in dto.GeoUnits)
            {
                if (account.AccountGeounits.Any(ag => ag.GeoUnit.Id == g.Id))
                    continue;

                account.AccountGeounits.Add(new AccountGeounit
                {
                    Account = account,
                    GeoUnit = new GeoUnit { Id = g.Id },
                });
            }

            account = AccountDao.Save(account);

            return account.CreateDto();
        }

        public ExchangeRateDto SaveExchangeRate(ExchangeRateDto dto)
        {
            AssertUtils.ArgumentNotNull(dto, "exchangeRate");
            // ValidFrom is required because it is dereferenced below as the rate's start; any time
            // of day is dropped, so the rate starts at midnight.
            AssertUtils.ArgumentNotNull(dto.ValidFrom, "DateFrom has to be specified");
            ExchangeRate rate = dto.Id != Guid.Empty ? ExchangeRateDao.Find(dto.Id, false) : new ExchangeRate();

            rate.CurrencyFrom = dto.CurrencyFrom;
            rate.CurrencyTo = dto.CurrencyTo;
            rate.Rate = dto.Rate;
            rate.ValidFrom = dto.ValidFrom.Value.Date;
            rate.ValidTo = dto.ValidTo?.Date;

            // Finds another rate on the same pair among those Search returns for the new start
            // date, skipping the rate being saved. The first match then ends on the day this rate
            // starts, so the two periods meet.
            ExchangeRate oldExchangeRateInTime = ExchangeRateDao.Search(dto.ValidFrom, rate.CurrencyFrom)
                                                                .FirstOrDefault(er => er.CurrencyFrom == rate.CurrencyFrom && er.CurrencyTo == rate.CurrencyTo && er.Id != rate.Id);
            if (oldExchangeRateInTime != null)
            {
                oldExchangeRateInTime.ValidTo = rate.ValidFrom.Value.Date;
                ExchangeRateDao.Save(oldExchangeRateInTime);
            }

            rate = ExchangeRateDao.Save(rate);
            return rate.CreateDto();
        }

        public AccountGeounitDto SaveAccountGeounit(AccountGeounitDto dto)
        {
            AssertUtils.ArgumentNotNull(dto, "accountGeounit");
            AccountGeounit accGeounit = dto.Id != Guid.Empty ? AccountGeounitDao.Find(dto.Id, false) : new AccountGeounit();

            // Both references are stubs holding only the Ids from the DTO.
            accGeounit.Account = new Account { Id = dto.AccountId };
            accGeounit.GeoUnit = new GeoUnit { Id = dto.GeounitId };

            accGeounit = AccountGeounitDao.Save(accGeounit);
            return accGeounit.CreateDto();
        }

        /// <summary>
        /// The delete methods pass the id straight to the matching DAO with no checks here.
        /// </summary>
        public void DeleteAccount(Guid id)
        {
            AccountDao.Delete(id);
        }

        public void DeleteExchangeRate(Guid id)
        {
            ExchangeRateDao.Delete(id);
        }

        public void DeleteAccountGeounit(Guid id)
        {
            AccountGeounitDao.Delete(id);
        }
        #endregion
    }
}
