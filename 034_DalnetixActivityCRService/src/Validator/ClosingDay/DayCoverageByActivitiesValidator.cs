/*
 * Checks that the activities scheduled for the owner on the requested day add up to exactly 100
 * percent. A day with no schedule data passes.
 */
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class DayCoverageByActivitiesValidator : BaseSimpleValidator
    {
        public IManageActivityService ManageActivityService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;

            ActivityPagingInfoDto pagingInfo = new ActivityPagingInfoDto { PageSize = 0 };
            SortingInfoDto sortingInfo = new SortingInfoDto("Date", SortDirection.Descending);

            var filter = new ActivitySearchFilterDto
            {
                DateFrom = validationContext.Day,
                DateTo = validationContext.Day,
                Owner = validationContext.Owner
            };

            var result = ManageActivityService.SearchActivityByScheduleDay(filter, pagingInfo, sortingInfo, false);

            // With no schedule entry for the day there is nothing to cover, so the check passes.
            if (!result.CurrentData.Any())
            {
                return true;
            }

            // Only the first schedule-day entry is summed, and missing percentages count as 0.
            // Values of 60 and 40 pass, while 60, 30 and an empty value fail.
            return result.CurrentData.First().Activities.Sum(x => x.PercentageDuration.GetValueOrDefault()) == 100;
        }
    }
}
