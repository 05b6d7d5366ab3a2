/*
 * Decides whether the current user may use an activity's type, trying three grants in turn and
 * stopping at the first that succeeds. A system activity passes when the caller forces it, any
 * type marked AllowedForUser in the available activity list passes, and otherwise the owner of the
 * linked contract form must match the activity owner. The final result is handed to
 * ProcessActions; when EvaluateWhen is false the validator returns false without running it.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using PRIVONOR.Eforms;
using Spring.Validation;

using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    class AllowedForUserValidator : BaseValidator
    {
        public IManageActivityService ActivityService { get; set; }

        public IEformService EformService { get; set; }

        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool success = false;

            if(EvaluateWhen(objectToValidate, contextParams))
            {
                var activity = objectToValidate as ActivityDto;

                var forceSystemActivity = contextParams[ "forceSystemActivity" ];
                // The "is bool" test lets the key hold null or another type without throwing; only
                // a boxed true enables the system-activity grant.
                if(forceSystemActivity is bool && ((bool)forceSystemActivity))
                {
                    if(ActivityTypeDetails.ET.IsSystemActivity(activity.ActivityTypeId))
                        success = true;
                }

                if(!success)
                {
                    var allowedActivityTypes = ActivityService.GetAvailableActivity().Where(x => x.AllowedForUser).Select(x => x.Id);
                    success = allowedActivityTypes.Contains(activity.ActivityTypeId);
                }
                if(!success)
                {
                    if(activity.ContractId.HasValue)
                    {
                        // A missing form makes the comparison false, so the activity is refused.
                        success = EformService.GetForm(activity.ContractId.Value, false, false, false)?.OwnerId == activity.OwnerId;
                    }
                }

                ProcessActions(success, objectToValidate, contextParams, errors);
            }

            return success;
        }
    }

}
