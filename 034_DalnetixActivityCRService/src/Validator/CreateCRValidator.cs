/*
 * Computes CanHaveCR and CanCreateCR on the ActivityStateDto given as context for the activity in
 * contextParams["Activity"], and always returns true. CanHaveCR here also excludes system activity
 * types. CanCreateCR further needs the one-per-day rule from CRValidatorHelper unless the type
 * allows several reports, and an activity dated no later than today.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.ActivityCR.Service.Contract.ET;

using Spring.Validation;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class CreateCRValidator: BaseValidator
    {
        public IActivityDao ActivityDao { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if(EvaluateWhen(validationContext, contextParams))
            {
                var activity = contextParams[ "Activity" ] as ActivityDto;
                var fsmState = validationContext as ActivityStateDto;
                fsmState.CanCreateCR = true;

                // Get verbosity for this activity type (is it system?)
                var selectedActivity = ActivityTypeDetails.ET.FirstOrDefault(x => x.Id == activity.ActivityTypeId);

                if(selectedActivity == null)
                {
                    fsmState.CanCreateCR = false;
                }
                else
                {
                    // CR can be created if activity allows it and there are no existing CR for "where"
                    fsmState.CanHaveCR = !selectedActivity.IsSystemActivity && selectedActivity.CanHaveCr;
                    // Short-circuiting runs the OnePerDay database search only when CanHaveCR is
                    // true and AllowMultipleCr is false. DateTime.Today.AddDays(1) is midnight
                    // starting tomorrow: on the 10th, an activity at 15:00 on the 10th passes and
                    // one at 08:00 on the 11th fails.
                    fsmState.CanCreateCR &= fsmState.CanHaveCR && (selectedActivity.AllowMultipleCr || CRValidatorHelper.OnePerDay(ActivityDao, activity)) && DateTime.Today.AddDays(1) > activity.DateFrom;
                }
            }

            return true;
        }


    }

}
