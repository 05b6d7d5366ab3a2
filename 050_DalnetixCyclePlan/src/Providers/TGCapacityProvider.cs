/*
 * Reports a user's call capacity for a period. Usage is the sum of planned visit frequencies on
 * the first matching cycle plan. The total is that plan's first call rate times its working days.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Contract;
using System;
using System.Linq;

namespace Dalnetix.CyclePlan.Providers
{
    public class TGCapacityProvider : ITGCapacityProvider
    {
        public virtual ICyclePlanService CyclePlanService { get; set; }

        public TargetGroupCapacityDto GetCapacity(Guid periodid, Guid userid)
        {
            var v = new TargetGroupCapacityDto();

            SearchFilterDto d = new SearchFilterDto { User = userid, Period = periodid, LoadDetail = true };
            // Takes the lowest-Id plan among the matches and loads its detail, which the item sum
            // below relies on.
            var cp = CyclePlanService.SearchCyclePlans(d, new PagingInfoDto(0, 0), new SortingInfoDto(nameof(CyclePlanDto.Id), Core.Dto.SortDirection.Ascending)).CurrentData.ToList().FirstOrDefault();

            if (cp == null)
                return new TargetGroupCapacityDto { CurrentlyUsed = 0, Total = 0 };

            var toal = CyclePlanService.GetCallCapacity(cp.Id);

            // Each item counts its proposed frequency when set, else its current one, truncated
            // toward zero per item.
            v.CurrentlyUsed = cp.Items.Sum(x => (int)(x.ProposedFreq ?? x.CurrentFreq));
            // Example: a rate of 2.5 over 21 working days gives 52.5, stored as 52 because the int
            // cast truncates.
            decimal d2 = toal.CallRates[0].Rate * toal.NoOfWorkingDays;
            v.Total = (int)d2;

            return v;
        }
    }
}
