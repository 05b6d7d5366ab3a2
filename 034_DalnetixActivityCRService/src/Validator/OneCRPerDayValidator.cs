/*
 * Accepts an ActivityDto, or a StdQnrResult whose owning activity is converted with CreateDto. The
 * one-per-day rule itself is delegated to CRValidatorHelper.OnePerDay.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class OneCRPerDayValidator : BaseSimpleValidator
    {
        public IActivityDao ActivityDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var act = objectToValidate as ActivityDto;
            if (act == null && objectToValidate is StdQnrResult qnr)
            {
                act = qnr.Owner.CreateDto();
            }

            // Any other kind of object fails rather than passes.
            if (act == null)
            {
                return false;
            }

            return CRValidatorHelper.OnePerDay(ActivityDao, act);
        }
    }
}
