/*
 * Runs a named consent validator over a context object, a parameter dictionary and a confirmation
 * key, and returns an OperationResultDto.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Gdpr;

public interface IGdprValidationManager
{
    OperationResultDto ValidateConsent(
        string validatorName,
        object context,
        IDictionary<string, object> contextParams,
        string confirmationKey);
}
