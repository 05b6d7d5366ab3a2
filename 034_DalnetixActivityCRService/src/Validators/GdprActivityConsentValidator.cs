/*
 * Applies per-activity-type consent checks to one or several subjects before handing each one to
 * the base consent validator. It passes without checking when no consent profile key is
 * configured, or when the subject type is neither person nor multi. For multi, it runs the base
 * check once per target id. The required consent value, hard-block flag and warning text come from
 * the first mapping that matches the ActivityTypeId in the context params.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Gdpr;
using Dalnetix.Common.Service.Gdpr;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validators
{
    public class GdprActivityConsentValidator : GdprConsentValidatorBase
    {
        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var settings = SettingsProvider?.Settings;
            // A missing settings provider or settings object also counts as having no profile key.
            if (string.IsNullOrEmpty(settings?.ConsentProfileKey))
                return true;

            if (contextParams.TryGetValue("SubjectType", out var stObj) && stObj is string st &&
                st.Equals("person", StringComparison.OrdinalIgnoreCase))
            {
                // A person subject without a Guid SubjectId, or with Guid.Empty, is not checked.
                if (!contextParams.TryGetValue("SubjectId", out var sidObj) || !(sidObj is Guid sid) || sid == Guid.Empty)
                    return true;
                
                return base.Validate(objectToValidate, contextParams, errors);
            }

            if (contextParams.TryGetValue("SubjectType", out var stObj2) && stObj2 is string st2 &&
                st2.Equals("multi", StringComparison.OrdinalIgnoreCase))
            {
                // A missing TargetIds entry, or one that is not a Guid sequence, skips the check,
                // and an empty sequence passes.
                if (!contextParams.TryGetValue("TargetIds", out var tidsObj) || !(tidsObj is IEnumerable<Guid> tids))
                    return true;

                bool allValid = true;
                // The loop does not stop at the first failure, so every failing target adds to the
                // shared errors collection.
                foreach (var tid in tids)
                {
                    // Copying the dictionary leaves the caller's SubjectId untouched and keeps
                    // every other entry, including ActivityTypeId.
                    var singleContextParams = new Dictionary<string, object>(contextParams)
                    {
                        ["SubjectId"] = tid
                    };
                    if (!base.Validate(objectToValidate, singleContextParams, errors))
                    {
                        allValid = false;
                    }
                }
                return allValid;
            }

            return true;
        }

        /// <summary>
        /// Returns null when the context has no Guid ActivityTypeId or when no mapping matches it.
        /// </summary>
        protected override string GetRequiredConsentValue(
            IDictionary<string, object> contextParams,
            GdprActivityValidationSettings settings)
        {
            // Szukaj mapowania po ActivityTypeId
            if (!contextParams.TryGetValue("ActivityTypeId", out var atObj) || !(atObj is Guid at))
                return null;

            var typeMapping = FindMapping(settings.ActivityConsentMappings, at);
            return typeMapping?.RequiredConsentValue;
        }

        /// <summary>
        /// False when there are no settings, no Guid ActivityTypeId or no matching mapping.
        /// </summary>
        public override bool IsHardBlock(IDictionary<string, object> contextParams)
        {
            var settings = SettingsProvider?.Settings;
            if (settings == null) return false;

            if (!contextParams.TryGetValue("ActivityTypeId", out var atObj) || !(atObj is Guid at))
                return false;

            var typeMapping = FindMapping(settings.ActivityConsentMappings, at);
            return typeMapping?.IsHardBlock ?? false;
        }

        public override string GetWarningText(IDictionary<string, object> contextParams)
        {
            var settings = SettingsProvider?.Settings;
            if (settings == null) return null;

            if (!contextParams.TryGetValue("ActivityTypeId", out var atObj) || !(atObj is Guid at))
                return null;

            var typeMapping = FindMapping(settings.ActivityConsentMappings, at);
            return typeMapping?.WarningText;
        }

        /// <summary>
        /// Checks mappings in list order. A mapping with an ActivityTypeKey matches only through
        /// the Id looked up for that key in ActivityTypeDetails, and its ActivityTypeId is then
        /// ignored. Mappings without a key compare ActivityTypeId directly. For example, if the
        /// first mapping's key resolves to another type and the second has this type's Id, the
        /// second is returned.
        /// </summary>
        private GdprConsentMapping FindMapping(List<GdprConsentMapping> mappings, Guid actTypeId)
        {
            if (mappings == null) return null;

            foreach (var m in mappings)
            {
                if (m.ActivityTypeKey != null)
                {
                    var actType = ActivityTypeDetails.ET.FirstOrDefault(x => x.Key == m.ActivityTypeKey);
                    if (actType?.Id != actTypeId) continue;
                    return m;
                }
                
                if (m.ActivityTypeId == actTypeId)
                {
                    return m;
                }
            }
            return null;
        }
    }
}
