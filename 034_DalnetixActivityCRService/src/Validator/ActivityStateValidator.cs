/*
 * Derives the UI state flags for an activity and writes them onto the ActivityStateDto passed as
 * the validation context, rather than reporting errors. It reads the activity, the last closed
 * day, an FSM switch and, in FSM mode, the available actions from contextParams, so callers must
 * supply those keys. The activity type is looked up in ActivityTypeDetails.ET to decide whether a
 * contact report is possible and whether editing is allowed.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;

using Spring.Validation;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class ActivityStateValidator: BaseValidator
    {
        public ISecurityService SecurityService { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // test is never changed, so the outcome lives entirely in the fsmState flags and the
            // method reports success whenever it returns.
            bool test = true;

            if(EvaluateWhen(validationContext, contextParams))
            {
                var activity = contextParams[ "Activity" ] as ActivityDto;
                var fsmState = validationContext as ActivityStateDto;

                if(activity.HasContactReport)
                {
                    if(activity.HasContactReport)
                    {
                        fsmState.HasResult = true;
                        fsmState.IsResultCompleted = activity.IsCompleted;
                    }
                }
                else
                {
                    fsmState.HasResult = false;
                    fsmState.IsResultCompleted = false;
                }

                // Get verbosity for this activity type (is it system?)
                var systemActivity = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == activity.ActivityTypeId);
                // An activity type missing from ActivityTypeDetails.ET cannot have a contact
                // report and, through the next check, cannot be edited either.
                if(systemActivity == null)
                {
                    fsmState.CanHaveCR = false;
                }
                else
                {
                    fsmState.CanHaveCR = systemActivity.CanHaveCr;
                }

                bool canEdit = systemActivity != null && !systemActivity.IsSystemActivity;

                var closedDay = contextParams[ "ClosedDay" ] as Common.Service.Contract.Dto.DaySummaryDto;
                // Only activities dated after the last closed day stay editable: closed day the
                // 10th, activity on the 11th keeps canEdit; an activity on the 10th loses it.
                canEdit &= closedDay.Day.Date < activity.DateFrom.Date;
                canEdit &= !activity.IsClosed;

                canEdit &= ActivityTypeDetails.ET.Any(x => x.Id == activity.ActivityTypeId);

                // The "FSM" entry must be present and boxed as a bool, or the cast throws.
                if((bool)contextParams[ "FSM" ])
                {
                    var actions = contextParams[ "Actions" ] as List<Core.Dto.ActionDto>;
                    string id = "__SAVE__";
                    // Because id is "__SAVE__", this passes when any action has that Id or that
                    // Description.
                    canEdit &= actions.Any(x=>x.Id == id || ("__SAVE__".Equals(id) && x.Description==id));
                }
                else
                {
                    // Outside FSM mode, only the activity's owner may edit it.
                    canEdit &= SecurityService.CurrentUser.Id == activity.OwnerId;
                }

                fsmState.CanEdit = canEdit;
            }

            return test;
        }

    }
}
