using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

using Spring.Validation;

using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    /// <summary>
    /// Accepts either an activity to be saved or a DaySummaryDto for a whole day; any other input
    /// throws on day.Day.
    /// </summary>
    public class FullDayCheckValidator : BaseSimpleValidator
    {
        public IManageActivityService ManageActivityService
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            int MAX_PERC = 100; //There must be no other activities beside a full day activity
            ActivityDto act = objectToValidate as ActivityDto;
            // PageSize 0 is passed so the search is not cut to a page the way the size of 10 is
            // elsewhere.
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
                var numFullDay100 = allData.CurrentData.First().Activities.Count(a => a.PercentageDuration == MAX_PERC);
                var numFullDayOther = allData.CurrentData.First().Activities.Count(a => a.PercentageDuration != MAX_PERC);
                // A day is valid with no full-day activity at all, or with exactly one and nothing
                // else; two full-day activities fail.
                if (numFullDay100 == 1 && numFullDayOther == 0 || numFullDay100 == 0)
                    return true;
                return false;
            }


            filter.DateFrom = act.DateFrom;
            filter.DateTo = act.DateTo;
            filter.Owner = act.OwnerId;
            var data = ManageActivityService.SearchActivityByScheduleDay(filter, pgInfo, sortInfo);
            if (!data.CurrentData.Any())
                return true;
            // The activity itself is left out, so an existing one can be saved again.
            if (data.CurrentData.First().Activities.Any(a => a.Id != act.Id && a.PercentageDuration == MAX_PERC)) //Check if there's any FullDay activities in this day
                return false;
            // Only reached when no other full-day activity exists, so a full-day one needs a day
            // with no other activity.
            if (act.PercentageDuration == MAX_PERC && data.CurrentData.First().Activities.Any(a => a.Id != act.Id)) //A full day activity can't be saved on a day that already has activities
                return false;
            return true;
        }
    }
}
