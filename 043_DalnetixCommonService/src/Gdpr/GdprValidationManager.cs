using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Gdpr;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Gdpr
{
    /// <summary>
    /// Centralni manager pro validaci GDPR souhlasu.
    /// Bezi pouze kdyz je SysInfoTable.GDPR_VALIDATION zapnuto, validace je
    /// definovana a neni potvrzen konfirmacni klic GDPR_OVERRIDE_CONFIRMED.
    /// </summary>
    public class GdprValidationManager : IGdprValidationManager
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<GdprValidationManager>();

        public Dalnetix.Validation.Service.Contract.IValidationService GdprValidationService { get; set; }

        public IResolver Resolver { get; set; }

        /// <summary>
        /// Kontroluje GDPR souhlas. Pokud neni
        /// duvod validovat (GDPR zakazano, validator neni definovan, osoba nemá
        /// urceny parametr SubjectId...), vraci OK.
        /// </summary>
        public OperationResultDto ValidateConsent(string validatorName, object context, IDictionary<string, object> contextParams, string confirmationKey)
        {
            // A global switch: when it is off, nothing is checked.
            if (!SysInfoTable.GDPR_VALIDATION)
                return OperationResultDto.OK;

            if (!GdprValidationService.IsValidationDefined(validatorName))
                return OperationResultDto.OK;

            // Hard-block (CLM) nelze potvrdit - override je ignorovan
            var validator = Resolver.Resolve<GdprConsentValidatorBase>(validatorName);
            var hardBlock = validator?.IsHardBlock(contextParams) == true;

            // The confirmation key is compared ignoring case and skips validation only for soft
            // blocks.
            if (!hardBlock && "GDPR_OVERRIDE_CONFIRMED".Equals(confirmationKey, StringComparison.InvariantCultureIgnoreCase))
                return OperationResultDto.OK;

            var result = GdprValidationService.Validate(context, validatorName, contextParams);
            // Any result other than Failed passes.
            if (result.Result != ValidationResult.Fail)
                return OperationResultDto.OK;

            // Specificka warning hlaska - GetWarningText() (bez prefixu) jen pokud je definovana.
            var warningText = validator?.GetWarningText(contextParams);

            Log.Information("GDPR validation failed for {Validator}, hardBlock={Hard}", validatorName, hardBlock);

            // A hard block returns an Error with no user action, so the user cannot confirm.
            if (hardBlock)
            {
                // Hard-block aktivity - dialog se specifickou hlaskou (bez override tlacitka)
                return new OperationResultDto
                {
                    Result = OperationResultDto.OpResult.Fail,
                    ErrorMessages = new List<string> { warningText ?? "GDPR_CONFIRMATION_REQUIRED" }
                };
            }

            // A soft block returns a Warning whose action carries the override key; sending that
            // key back as confirmationKey passes at the check above.
            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.Warning,
                ErrorMessages = new List<string> { warningText ?? "GDPR_CONSENT_WARNING" },
                UserActions = new List<UserAction>
                {
                    new UserAction("GDPR_OVERRIDE_REQUIRED", Guid.Empty)
                    {
                        Data = { ["OVERRIDE_KEY"] = "GDPR_OVERRIDE_CONFIRMED" }
                    }
                }
            };
        }
    }
}
