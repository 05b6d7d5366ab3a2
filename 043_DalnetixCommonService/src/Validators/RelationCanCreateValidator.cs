/*
 * Rejects a relation that links an entity to itself. It fails when both person ids are set and
 * equal, or both institution ids are set and equal; a missing id on either side never fails, and
 * null input throws.
 */
using System;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class RelationCanCreateValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            if (objectToValidate == null)
            {
                throw new ArgumentNullException("objectToValidate");
            }

            var val = objectToValidate as RelatedEntityDto;

            // E.g. PersonId and CooperativePersonId both X fail, while PersonId X with no
            // cooperative person passes.
            if (val.PersonId.HasValue && val.CooperativePersonId.HasValue &&
                val.PersonId.Value == val.CooperativePersonId.Value)
            {
                return false;
            }

            if (val.InstitutionId.HasValue && val.CooperativeInstitutionId.HasValue &&
                val.InstitutionId.Value == val.CooperativeInstitutionId.Value)
            {
                return false;
            }

            return true;
        }
    }
}
