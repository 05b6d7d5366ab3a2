/*
 * Holds currency records keyed by their Code and picks the primary currency that is valid on a
 * given date by scanning them in Data order.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class CurrencyTypes : ObjectWithIdEnumerationTable<CurrencyTypes, CurrencyDto> 
    {
        protected override string GetMemberKey(CurrencyDto enumerationMember)
        {
            return enumerationMember.Code;
        }

        public CurrencyDto GetPrimaryCurrencyForDate(DateTime date)
        {
            foreach (var currencyDto in Data)
            {
                // PrimaryFrom is inclusive and PrimaryTo is exclusive, and a null bound is open. A
                // currency with PrimaryTo on day D is not picked for day D, so a successor
                // starting on D takes over with no overlap.
                if ((currencyDto.PrimaryFrom == null || (DateTime)currencyDto.PrimaryFrom <= date)
                    && (currencyDto.PrimaryTo == null || (DateTime)currencyDto.PrimaryTo > date))
                {
                    return currencyDto;
                }
            }
            return null;
        }

    }
}
