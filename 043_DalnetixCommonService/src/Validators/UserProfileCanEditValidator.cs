/*
 * Allows editing a universal-profile value only when the item fetched through UPService for the
 * value's UpItemId is marked Editable; null input throws ArgumentNullException.
 */
using System;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class UserProfileCanEditValidator : BaseSimpleValidator
    {
        public IUniversalProfilesService UPService
        {
            get;
            set;
        }

        protected override bool Validate(object objectToValidate)
        {
            if (objectToValidate == null)
            {
                throw new ArgumentNullException("objectToValidate");
            }

            var val = objectToValidate as UpValueDto;

            var item = UPService.GetValue(val.UpItemId, null, null, null, null);

            return item.Editable;
        }
    }
}
