/*
 * Accepts a questionnaire result only when the activity built from its Owner is of a type flagged
 * CanHaveCr or AllowMultipleCr and starts no later than today.
 */
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;

using Spring.Validation;
using System;
using System.Linq;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class FutureValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            Dalnetix.ActivityCR.Service.Contract.Dto.ActivityDto act = null;
            if (objectToValidate is Dalnetix.Common.Domain.StdQnrResult)
            {
                StdQnrResult qnr = (StdQnrResult)objectToValidate;
                act = ActivityExt.CreateDto(qnr.Owner);
            }
            // Only StdQnrResult input builds an activity, so any other object fails, an
            // ActivityDto included.
            if (act == null)
                return false;
            var retVal = false;
            // An activity type id that is missing from ActivityTypeDetails.ET fails here as well.
            if (ActivityTypeDetails.ET.FirstOrDefault(x => (x.CanHaveCr == true || x.AllowMultipleCr == true)
            && x.Id == act.ActivityTypeId) == null)
            {
                retVal = false;
            }
            else
            {
                retVal = true;
            }
            // Any time today counts as today.
            retVal &= DateTime.Today.AddDays(1) > act.DateFrom;
            return retVal;
        }
    }
}
