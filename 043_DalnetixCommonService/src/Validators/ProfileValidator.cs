/*
 * Runs the base class's owner-id check on the Id of an ObjectWithIdDto instead of on a raw Guid.
 */
using Dalnetix.Core.Dto;

using Dalnetix.Common.Service.Contract.Dto.UP;

namespace Dalnetix.Common.Service.Validators
{
    public class ProfileValidator : ProfileOwnerIdValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            return base.Validate((objectToValidate as ObjectWithIdDto).Id);
        }
    }
}
