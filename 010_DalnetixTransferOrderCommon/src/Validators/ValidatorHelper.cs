/*
 * Extension that records an error under the fixed "error" key, built from a message code and
 * parameters.
 */
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public static class ValidatorHelper
    {
        public static void AddError(this IValidationErrors errors, string msgcode, params object[] prms)
        {
            errors.AddError("error", new ErrorMessage(msgcode, prms));
        }
    }
}
