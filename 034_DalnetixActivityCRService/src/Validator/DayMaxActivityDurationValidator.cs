/*
 * Rejects an activity that would push its owner's scheduled percentage for the day above 100.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;

using Spring.Validation;

using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class DayMaxActivityDurationValidator : BaseSimpleValidator
    {
        public IManageActivityService ManageActivityService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var act = objectToValidate as ActivityDto;

            var paging = new ActivityPagingInfoDto() { PageSize = 0 };
            var sorting = new Core.Dto.SortingInfoDto("Date", Core.Dto.SortDirection.Descending);

            var filter = new ActivitySearchFilterDto() { DateFrom = act.DateFrom, DateTo = act.DateTo, Owner = act.OwnerId };

            // Activities on the owner's schedule days between DateFrom and DateTo come back newest
            // day first, and only that first day is checked.
            var daySchema = ManageActivityService.SearchActivityByScheduleDay(filter, paging, sorting, false);

            if(!daySchema.CurrentData.Any())
                return true;

            // The activity's own Id is left out so an edited activity is not counted twice, and
            // null percentages count as 0. Example: others at 40 and 50 plus this one at 20 gives
            // 110 and fails; at 10 it gives exactly 100 and passes.
            if(daySchema.CurrentData.First().Activities.Where(x => x.Id != act.Id).Sum(x => x.PercentageDuration ?? 0) + (act.PercentageDuration ?? 0) > 100)
            {
                return false;
            }

            return true;
        }
    }
}
