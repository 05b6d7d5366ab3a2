/*
 * Requires GPS coordinates in the audit info when both the activity state log and GPS logging are
 * switched on in the general settings, and passes otherwise.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;
using Spring.Validation;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class LocationValidator : BaseSimpleValidator
    {
        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

        /// <summary>
        /// Unlike the other overload, this validates the auditinfo entry of contextParams rather
        /// than the validation context, so callers must supply that entry. EvaluateWhen and
        /// ProcessActions keep the base class's condition and error handling.
        /// </summary>
        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var result = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                result = Validate(contextParams["auditinfo"]);
                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
        protected override bool Validate(object objectToValidate)
        {
            var audit = objectToValidate as GeoAuditInfoDto;
            if (GeneralSettingsProvider.Settings.UseActivityStateLog && GeneralSettingsProvider.Settings.LogGPSCoordinates)
            {
                // Both latitude and longitude must be set, and a missing audit object also fails.
                if (audit != null && audit.Latitude.HasValue && audit.Longitude.HasValue)
                    return true;
                return false;
            }
            return true;
        }
    }
}
