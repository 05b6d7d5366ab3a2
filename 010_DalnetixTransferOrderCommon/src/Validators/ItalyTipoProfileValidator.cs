/*
 * Passes an object whose first dynamic value for the configured ProfileId is silver, gold or
 * platinum; the object must be an ObjectWithIdDto, and a null or other type throws instead of
 * failing.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dto;
using Spring.Validation;
using System;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class ItalyTipoProfileValidator : BaseSimpleValidator
    {
        public IMaintainDynamicValuesService DynamicValuesService { get; set; }

        public Guid ProfileId { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            if (objectToValidate == null)
                throw new ArgumentNullException("objectToValidate");

            ObjectWithIdDto obj = objectToValidate as ObjectWithIdDto;
            if (obj == null)
                throw new ArgumentOutOfRangeException("objectToValidate", objectToValidate.GetType(), "Expects ObjectWithIdDto");

            var values = DynamicValuesService.GetValue(ProfileId, obj.Id, null, null, null, true, true, false, false, false).ToList();
            // The match is case-sensitive, only the first value counts, and no values at all means
            // failure.
            return (values.Count > 0 && new string[] { "silver", "gold", "platinum" }.Contains(values[0].Value));
        }
    }
}
