/*
 * An exchange rate from one currency to another, with the currencies named by strings, a decimal
 * rate and optional ValidFrom and ValidTo dates.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ExchangeRateDto : ObjectWithIdDto
    {
        public string CurrencyFrom { get; set; }
        public string CurrencyTo { get; set; }
        public decimal Rate { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
