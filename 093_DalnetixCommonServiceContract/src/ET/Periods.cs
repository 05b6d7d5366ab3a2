/*
 * Period table keyed by each period's Key, with helpers that filter by TypeKey and find the period
 * whose date range covers today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class Periods : ObjectWithIdEnumerationTable<Periods, PeriodDto>
    {
        protected override string GetMemberKey(PeriodDto member)
        {
            return member.Key;
        }

        public PeriodDto GetCurrent()
        {
            // Returns the first period in Data order with DateFrom <= today <= DateTo, or null
            // when none covers today.
            return this.Data.FirstOrDefault(p => p.DateFrom <= DateTime.Today && p.DateTo >= DateTime.Today);
        }

        public PeriodDto GetCurrentByType(string key)
        {
            return FindByTypeKey(key).FirstOrDefault(p => p.DateFrom <= DateTime.Today && p.DateTo >= DateTime.Today);
        }

        public IList<PeriodDto> FindByTypeKey(string key)
        {
            // Exact, case-sensitive match on TypeKey; a new list is built on each call.
            return Data.Where(x => x.TypeKey == key).ToList<PeriodDto>();
        }
    }
}
