/*
 * Passes only for a PersonSimpleDto whose PersonTypeKey is exactly PATIENT; the comparison is
 * case-sensitive.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class PatientTypeValidator : BaseSimpleValidator
    {
        protected ICatchmentPharmacyDao CatchmentPharmacyDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            return (objectToValidate as PersonSimpleDto).PersonTypeKey == "PATIENT";
        }
    }
}
