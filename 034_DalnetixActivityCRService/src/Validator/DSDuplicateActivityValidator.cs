/*
 * Rejects an activity when the same owner already has another activity for the same subject in the
 * same date range. The check runs only for activity types whose keys are listed in the
 * direct-sales customer prefetch setting. The type is found by Id in the ActivityTypeDetails.ET
 * list, and the search runs through ManageActivityService.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.DirectSales.Contract.Settings;
using Spring.Validation;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class DSDuplicateActivityValidator : BaseSimpleValidator
    {
        public BaseSettingsProvider<DirectSalesSettingsDto> DirectSalesSettingsProvider { get; set; }
        public IManageActivityService ManageActivityService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            ActivityDto act = objectToValidate as ActivityDto;
            IList<string> accTypesForPR = DirectSalesSettingsProvider.Settings.ActivityTypesForCustomerPrefetch;
            ActivityTypeDetailDto actType = ActivityTypeDetails.ET.FirstOrDefault(x => act != null && x.Id == act.ActivityTypeId);
            // An empty settings list, an unknown type id or input that is not an ActivityDto skips
            // the search and passes.
            if (act != null && accTypesForPR.Any() && actType != null && accTypesForPR.Contains(actType.Key))
            {
                var filter = new ActivitySearchFilterDto();
                filter.Owner = act.OwnerId;
                // The filter takes every listed type key, not just the activity's own, so a
                // clashing activity may be of any listed type.
                filter.TypesKeys = accTypesForPR;
                filter.DateFrom = act.DateFrom;
                filter.DateTo = act.DateTo;
                filter.SubjectId = act.SubjectId;
                ActivityPagingInfoDto pgInfo = new ActivityPagingInfoDto()
                {
                    PageSize = 10
                };
                SortingInfoDto sortInfo = new SortingInfoDto("Date", SortDirection.Descending);
                var data = ManageActivityService.SearchActivityByScheduleDay(filter, pgInfo,sortInfo);
                // Only the first returned schedule day is checked, and the activity's own Id is
                // ignored, so an existing activity that is alone in its range passes when saved
                // again.
                if (data.CurrentData.Any() && data.CurrentData.First().Activities.Any(x => x.Id != act.Id))
                    return false;
                return true;
            }
            return true;
        }
    }
}
