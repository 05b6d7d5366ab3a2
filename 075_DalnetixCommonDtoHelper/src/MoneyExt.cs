/*
 * Maps account, exchange rate and account-to-geounit link entities to their DTOs as extension
 * methods, copying fields one to one. The account mapping also turns its geounit links into a list
 * of geounit DTOs.
 */
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dto.Helper
{
    public static class MoneyExt
    {
        public static AccountDto CreateDto(this Account acc)
        {
            // A null AccountGeounits collection becomes an empty list rather than null, so
            // GeoUnits can be enumerated without a check. Each link contributes the DTO of its
            // GeoUnit, not of the link itself.
            return new AccountDto
            {
                Id = acc.Id,
                BankNo = acc.BankNo,
                Currency = acc.Currency,
                Iban = acc.Iban,
                Name = acc.Name,
                Number = acc.Number,
                Swift = acc.Swift,
                GeoUnits = acc.AccountGeounits != null ?
                                acc.AccountGeounits.Select((ag) => ag.GeoUnit.CreateDto()).ToList() :
                                new System.Collections.Generic.List<GeoUnitDto>()
            };
        }

        public static ExchangeRateDto CreateDto(this ExchangeRate er)
        {
            return new ExchangeRateDto
            {
                Id = er.Id,
                Rate = er.Rate,
                ValidFrom = er.ValidFrom,
                ValidTo = er.ValidTo,
                CurrencyFrom = er.CurrencyFrom,
                CurrencyTo = er.CurrencyTo
            };
        }

        public static AccountGeounitDto CreateDto(this AccountGeounit ag)
        {
            // Only the two ids are copied, and both Account and GeoUnit must be loaded to read
            // them.
            return new AccountGeounitDto()
            {
                Id = ag.Id,
                AccountId = ag.Account.Id,
                GeounitId = ag.GeoUnit.Id
            };
        }
    }
}
