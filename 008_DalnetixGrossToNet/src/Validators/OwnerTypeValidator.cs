using Dalnetix.Common.Service.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.GrossToNet.Validators
{
    /// <summary>
    /// Fails validation when the discount owner's person type is in ForbiddenPersonTypes, and then
    /// passes the result to the configured validator actions.
    /// </summary>
    public class OwnerTypeValidator : BaseValidator
    {
        public List<string> ForbiddenPersonTypes { get; set; }
        public IPersonSearchService PersonSearchService { get; set; }
        public string ValidationMessage { get; set; }

        public override bool Validate(
            object objectToValidate,
            IDictionary<string, object> contextParams,
            IValidationErrors errors)
        {
            // The object is cast directly, so anything other than a G2NDiscountDto throws
            // InvalidCastException.
            var discount = (G2NDiscountDto)objectToValidate;
            bool result = true;

            var owner = PersonSearchService.GetPersonDetailByUserId(discount.Owner.Id);

            // An owner who cannot be found passes validation, because the forbidden list is
            // checked only when a person is returned.
            if (owner != null && ForbiddenPersonTypes.Contains(owner.PersonTypeKey))
            {
                errors.AddError("error", new ErrorMessage(ValidationMessage));
                result = false;
            }

            // Actions run for both passing and failing results, and receive the result flag.
            ProcessActions(result, objectToValidate, contextParams, errors);

            return result;
        }
    }
}
