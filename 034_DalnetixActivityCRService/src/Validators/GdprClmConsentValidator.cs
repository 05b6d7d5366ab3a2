/*
 * Consent validator that uses fixed CLM settings instead of per-type mappings. Every call gets the
 * same required consent value, hard-block flag and warning text, whatever the context params hold.
 */
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Gdpr;
using Dalnetix.Common.Service.Gdpr;

namespace Dalnetix.ActivityCR.Service.Validators
{
    public class GdprClmConsentValidator : GdprConsentValidatorBase
    {
        protected override string GetRequiredConsentValue(
            IDictionary<string, object> contextParams,
            GdprActivityValidationSettings settings)
        {
            return settings.ClmConsentValue;
        }

        public override bool IsHardBlock(IDictionary<string, object> contextParams)
        {
            // A missing provider or missing settings means no hard block.
            return SettingsProvider?.Settings?.ClmIsHardBlock ?? false;
        }

        public override string GetWarningText(IDictionary<string, object> contextParams)
        {
            // Null when the provider or the settings are missing.
            return SettingsProvider?.Settings?.ClmWarningText;
        }
    }
}
