/*
 * Holds exchange rates keyed by Id and looks up the rate for a currency pair on a date.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using System.Linq;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ExchangeRates : ObjectWithIdEnumerationTable<ExchangeRates, ExchangeRateDto>
    {
        protected override string GetMemberKey(ExchangeRateDto dto)
        {
            return dto.Id.ToString();
        }

        public decimal GetRate(DateTime date, string currencyFrom, string currencyTo)
        {
            // Both validity bounds are inclusive and a missing bound is open. The first matching
            // row wins. With no match the result is decimal's default of 0, and the reverse pair
            // is not tried.
            return Data.Where(r => r.CurrencyFrom == currencyFrom && r.CurrencyTo == currencyTo && (!r.ValidFrom.HasValue || date >= r.ValidFrom.Value) && (!r.ValidTo.HasValue || date <= r.ValidTo.Value)).Select(r => r.Rate).FirstOrDefault();
        }

    }
}
