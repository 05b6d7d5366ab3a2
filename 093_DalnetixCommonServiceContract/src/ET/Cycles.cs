/*
 * Holds billing periods keyed by Key and finds the one covering today.
 */
using System;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class Cycles : ObjectWithIdEnumerationTable<Cycles, PeriodDto>
    {
        protected override string GetMemberKey(PeriodDto enumerationMember)
        {
            return enumerationMember.Key;
        }

        public PeriodDto GetCurrent()
        {
            // Both bounds are inclusive. SingleOrDefault returns null when no period covers today
            // and throws if two periods do.
            return Data.SingleOrDefault(p => p.DateFrom <= DateTime.Today && p.DateTo >= DateTime.Today);
        }

    }
}
