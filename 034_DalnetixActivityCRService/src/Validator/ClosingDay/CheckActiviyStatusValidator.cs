/*
 * Closing-day check that walks each day after the last closed date up to the requested day. It
 * fails on the first activity whose result is not complete, or, when CR completion is required, on
 * the first activity whose state allows a result but has none. When the last closed date is
 * missing, it is loaded from the calendar service and stored back on the DaySummaryDto, so later
 * validators reuse it.
 */
using System;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Server;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class CheckActiviyStatusValidator : BaseSimpleValidator
    {
        public IManageActivityService ActivityService { get; set; }

        public ICalendarService CalendarService { get; set; }

        public IActivityDao ActivityDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;
            // The requirement defaults to on when the setting is absent. A
            // PLANNER_CHECK_CR_COMPLETE entry keeps it on only if its value is exactly "1".
            bool activityIsRequired = true;
            var checkCrComplete = SysInfoTable.PLANNER_CHECK_CR_COMPLETE;
            if (checkCrComplete != null)
            {
                activityIsRequired = "1".Equals(checkCrComplete.Value);
            }
            if (!validationContext.LastClosedDate.HasValue)
            {
                validationContext.LastClosedDate = CalendarService.GetLastClosedDay().Day;
            }

            DateTime currentDay = validationContext.LastClosedDate.GetValueOrDefault();

            // The do-while always checks at least one day. With the last closed date on the 3rd
            // and Day on the 5th, it checks the 4th and the 5th. With Day at or before the last
            // closed date, it still checks the next day.
            do
            {
                currentDay = currentDay.AddDays(1);
                var daylyActlist = ActivityDao.FindByDateAndOwner(currentDay, validationContext.Owner);

                if (daylyActlist != null && daylyActlist.Count > 0)
                {
                    foreach (var act in daylyActlist)
                    {
                        // Blocks on the async state lookup once for each activity.
                        var actstate = AsyncHelpers.RunSync(() => ActivityService.GetActivityStateAsync(act.Id));
                        if (actstate.HasResult && !actstate.IsResultCompleted)
                        {
                            return false;
                        }

                        if (actstate.CanHaveCR && activityIsRequired && !actstate.HasResult)
                        {
                            return false;
                        }
                    }
                }
            } while (validationContext.Day > currentDay);

            return true;
        }
    }
}
