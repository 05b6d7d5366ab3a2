/*
 * Allows an activity of one configured type only after the same owner has completed an activity of
 * another configured type for the same subject within the activity's dates. That completion must
 * also be at least a configured number of minutes old. Both type keys and the minute gap come from
 * DependentActivityCheckSettingsProvider, and the search runs through ManageActivityService.
 * Activities of any other type, and input that is not an ActivityDto, pass.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Core.Dto;

using Spring.Validation;

using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class DependentActivityCheckValidator:BaseSimpleValidator
    {
        public DependentActivityCheckSettingsProvider SettingsProvider { get; set; }
        public IManageActivityService ManageActivityService { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            ActivityDto activity = objectToValidate as ActivityDto;
            ActivityTypeDetailDto checkedActType = ActivityTypeDetails.ET[SettingsProvider.Settings.CheckedActivityTypeKey];
            ActivityTypeDetailDto dependentActType = ActivityTypeDetails.ET[SettingsProvider.Settings.DependsOnActivityTypeKey];
            // If either configured key yields no type, the check is switched off and everything
            // passes.
            if(checkedActType == null || dependentActType == null)
                return true;
            if (activity != null && checkedActType.Id == activity.ActivityTypeId)
            {
                ActivityPagingInfoDto pgInfo = new ActivityPagingInfoDto()
                {
                    PageSize = 10
                };
                SortingInfoDto sortInfo = new SortingInfoDto("Date", SortDirection.Descending);
                var filter = new ActivitySearchFilterDto();
                filter.DateFrom = activity.DateFrom;
                filter.DateTo = activity.DateTo;
                filter.Owner = activity.OwnerId;
                filter.SubjectId= activity.SubjectId;
                filter.Types = new List<System.Guid>();
                // Only the dependent type is searched, and by Id rather than by key.
                filter.Types.Add(dependentActType.Id);
                 var data = ManageActivityService.SearchActivityByScheduleDay(filter, pgInfo,sortInfo);
                 // Only the first returned schedule day is looked at, and with no data the checked
                 // activity fails.
                 if (data != null && data.CurrentData.Any())
                {
                    var activities = data.CurrentData.First().Activities.Where(x => {
                        if (x.IsCompleted)
                        {
                            var now = System.DateTime.Now;
                            // With a setting of 30, a dependent activity whose LastChange is 45
                            // minutes ago counts because 45 > 30, while one changed 20 minutes ago
                            // does not.
                            return now.Subtract(x.LastChange.Value).TotalMinutes>SettingsProvider.Settings.MinutesFromDependentActivityCompletion;  
                        }
                        return false;
                    }).ToList();
                    if (activities != null && activities.Any())
                        return true;
                    return false;
                }
                return false;
            }
            return true;
        }
    }
}
