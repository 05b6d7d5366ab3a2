/*
 * Computes a user's summary for one day. It sets the completed, closed and has-activities flags on
 * the summary and appends four count rows to data.Result: all activities, institution visits,
 * person visits and other activities. Activities come from ActivityDao for the date and owner, and
 * each one's type settings in ActivityTypeDetails.ET decide its category. The flags also use a
 * lower bound, which is the later of the user start date setting and the last closed day. Any day
 * before that bound counts as completed and closed, even when it has no activities.
 */
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.ActivityCR.Service
{
    public class BaseDaySummaryAction : DaySummaryAction
    {
        public IActivityDao ActivityDao { get; set; }

        public IDao<StdQnrResult> QnrResultDao { get; set; }

        public ISettingsProvider<GeneralSettings> GeneralSettings { get; set; }

        public ISecurityService SecurityService { get; set; }

        public ActivityLogHelper ActivityLogHelper { get; set; }

        public ICalendarService CalendarService { get; set; }

        public override bool Process(ref DaySummaryContextDto data)
        {
            var day = data.CurrentDate.Date;
            var userId = data.UserId;

            var acts = ActivityDao.FindByDateAndOwner(day, userId);

            var actCnt = 0;
            var personVisitCnt = 0;
            var instVisitCnt = 0;
            var otherCnt = 0;
            var completedCnt = 0;
            var completedPersonVisitCnt = 0;
            var completedInstVisitCnt = 0;

            // DaySummary
            var daySummary = (DaySummaryDto) data.Summary;
            daySummary.Day = data.Summary.Day;
            daySummary.Owner = userId;
            // The bound starts at the user's start date setting and may be raised below.
            var minDate = CalendarService.UserStartDateSettings.Settings;
            var lastClosedDay = new DaySummaryDto();

            // A last closed day supplied in the context is used as is, which avoids calling
            // CalendarService.GetLastClosedDay.
            if (data.LastClosedDay.HasValue)
            {
                lastClosedDay.Day = data.LastClosedDay.Value;
            }
            else
            {
                lastClosedDay = CalendarService.GetLastClosedDay(userId);
            }

            // Keeps the later of the two dates. For example, with the start setting on day 1 and
            // the last closed day on day 10, days 1 to 9 are flagged completed and closed
            // regardless of their activities.
            if (lastClosedDay.Day > minDate)
            {
                minDate = lastClosedDay.Day;
            }

            var hasActivities = acts.Any();
            // All returns true on an empty sequence, so the hasActivities guard keeps an empty day
            // uncompleted unless it lies before the bound.
            daySummary.IsCompleted = (hasActivities && acts.All(x => x.Completed > 0)) || minDate > day;
            daySummary.IsClosed = (hasActivities && acts.All(x => x.Closed > 0)) || minDate > day;
            
            daySummary.HasActivities = hasActivities;

            foreach (var act in acts)
            {
                // The type settings for the activity's type key choose its category. The
                // person-visit flag is checked first, so a type marked as both a person visit and
                // an institution visit counts only as a person visit.
                var actTypeSett = ActivityTypeDetails.ET[act.ActivityType.Key];

                var isCompleted = act.Completed > 0;

                actCnt++;
                if (isCompleted) { completedCnt++; }

                if (actTypeSett.IsPersonVisit)
                {
                    personVisitCnt++;
                    if (isCompleted) { completedPersonVisitCnt++; }
                }
                else if (actTypeSett.IsInstitutionVisit)
                {
                    instVisitCnt++;
                    if (isCompleted) { completedInstVisitCnt++; }
                }
                else
                {
                    // Completion is not tracked for other activities; they count only toward
                    // completedCnt overall.
                    otherCnt++;
                }
            }

            // TextValue shows completed over total. For example, 3 finished activities out of 5
            // give "3 / 5". Thousands get a group separator from the current culture. Sorder
            // values 10 to 13 fix the order of the four rows.
            data.Result.Add(new KeyTypedValueDto
            {
                Key = "ACTIVITY_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgActivityCount),
                NumericValue = actCnt,
                TextValue = $"{completedCnt:#,##0.##} / {actCnt:#,##0.##}",
                Sorder = 10
            });

            data.Result.Add(new KeyTypedValueDto
            {
                Key = "INST_ACTIVITY_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgInstitutionActivityCount),
                NumericValue = instVisitCnt,
                TextValue = $"{completedInstVisitCnt:#,##0.##} / {instVisitCnt:#,##0.##}",
                Sorder = 11
            });

            data.Result.Add(new KeyTypedValueDto
            {
                Key = "PERSON_ACTIVITY_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgPersonActivityCount),
                TextValue = $"{completedPersonVisitCnt:#,##0.##} / {personVisitCnt:#,##0.##}",
                NumericValue = personVisitCnt,
                Sorder = 12
            });

            // Unlike the other three rows, this one has no TextValue and carries only the number.
            data.Result.Add(new KeyTypedValueDto
            {
                Key = "OTHER_ACTIVITY_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOtherActivityCount),
                NumericValue = otherCnt,
                Sorder = 13
            });

            return true;
        }
    }
}
