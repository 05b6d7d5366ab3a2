/*
 * Keeps the summed PercentageDuration of an owner's activities on one day within 100. A
 * DaySummaryDto is checked as a whole day. An ActivityDto is checked by adding its own share to
 * the other activities found for its dates. Both cases read the day through ManageActivityService.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

using Spring.Validation;

using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    internal class HalfDayCheckValidator : BaseSimpleValidator
    {
        public IManageActivityService ManageActivityService
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            int MAX_PERC = 100; //The activities of a day must not exceed the full day

            ActivityDto act = objectToValidate as ActivityDto;
            ActivityPagingInfoDto pgInfo = new ActivityPagingInfoDto()
            {
                PageSize = 0
            };
            SortingInfoDto sortInfo = new SortingInfoDto("Date", SortDirection.Descending);
            ActivitySearchFilterDto filter = new ActivitySearchFilterDto();

            if (act == null)
            {
                var day = objectToValidate as DaySummaryDto;
                filter.DateFrom = day.Day;
                filter.DateTo = day.Day;
                filter.Owner = day.Owner;
                var allData = ManageActivityService.SearchActivityByScheduleDay(filter, pgInfo, sortInfo);
                if (!allData.CurrentData.Any())
                    return true;
                // Sum skips activities with no PercentageDuration and gives 0 when all of them
                // lack one.
                var acitivityCurrentSum = allData.CurrentData.First().Activities.Sum(a => a.PercentageDuration);
                var numFullDayOther = allData.CurrentData.First().Activities.Count(a => a.PercentageDuration == null);
                if (acitivityCurrentSum == MAX_PERC)
                    return true;
                // 50 + 30 plus one activity with no percentage gives 80 with an open share and
                // passes, while 50 + 30 alone, or any sum over 100, fails.
                if (acitivityCurrentSum < MAX_PERC && numFullDayOther != 0)
                    return true;
                return false;
            }
            filter.DateFrom = act.DateFrom;
            filter.DateTo = act.DateTo;
            filter.Owner = act.OwnerId;
            var data = ManageActivityService.SearchActivityByScheduleDay(filter, pgInfo, sortInfo);
            // Only the first returned schedule day is summed, and a day with no data passes.
            if (!data.CurrentData.Any())
                return true;

            // If the other activities are at 40 and 30, they make 70, so a new activity of 40
            // gives 110 and fails while one of 30 gives exactly 100 and passes.
            var dayActivityCurrentSum = data.CurrentData.First().Activities.Where(a => a.Id != act.Id).Sum(a => a.PercentageDuration);
            // An activity already stored on the day is left out of the sum when re-saved, so a stored
            // 60 re-saved gives 0 + 60 <= 100.
            if (dayActivityCurrentSum + act.PercentageDuration.GetValueOrDefault() > MAX_PERC)
                return false;
            return true;
        }
    }
}
