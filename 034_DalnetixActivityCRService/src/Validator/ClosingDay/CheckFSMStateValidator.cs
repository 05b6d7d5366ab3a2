/*
 * Closing-day check for activity types that are driven by the state machine. Every such activity
 * from the day after the last closed date up to the requested day must have a current state that
 * is a termination state of the service's state model. It returns true at once when no activity
 * type uses the state machine. As a side effect, it fills a missing last closed date on the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class CheckFSMStateValidator : BaseSimpleValidator
    {
        public IManageActivityService ActivityService { get; set; }

        public ICalendarService CalendarService { get; set; }

        public IActivityStateDao ActivityStateDao { get; set; }

        public IActivityDao ActivityDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;

            if (!validationContext.LastClosedDate.HasValue)
            {
                validationContext.LastClosedDate = CalendarService.GetLastClosedDay().Day;
            }

            // Ids of the activity types driven by the state machine; activities of other types are
            // skipped below.
            var lst = ActivityTypeDetails.ET.Where(x => x.UsedInStateMachine).Select(x => x.Id).ToList();

            IList<Guid> states = null;

            if (lst.Count > 0)
            {
                // The model holds state ids as strings, so they are parsed to Guids for comparison
                // with the stored states.
                states = ActivityService.StateModel.States.Where(x => x.IsTerminationState).Select(x => new Guid(x.Id)).ToList();
            }
            else
            {
                return true;
            }

            DateTime currentDay = validationContext.LastClosedDate.GetValueOrDefault();

            // Starts the day after the last closed date and, as a do-while, always checks at least
            // one day.
            do
            {
                currentDay = currentDay.AddDays(1);

                var daylyActlist = ActivityDao.FindByDateAndOwner(currentDay, validationContext.Owner);

                if (daylyActlist != null && daylyActlist.Count > 0)
                {
                    foreach (var act in daylyActlist)
                    {
                        if (lst.Contains(act.ActivityType.Id))
                        {
                            var actstate = ActivityStateDao.GetCurrentState(act.Id);

                            // An activity with no recorded state counts as not finished.
                            if (actstate == null)
                            {
                                return false;
                            }

                            if (!states.Contains(actstate.State.Id))
                            {
                                return false;
                            }
                        }
                    }
                }
            } while (validationContext.Day > currentDay);

            return true;
        }
    }
}
