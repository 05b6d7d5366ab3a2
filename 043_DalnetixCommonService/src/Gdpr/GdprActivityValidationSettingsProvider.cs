/*
 * Turns a GDPR activity validation module setting into a GdprActivityValidationSettings object.
 * Four top-level values are read by key through GetValue, and the hard-block flag falls back to
 * false. The setting's XML may also hold a mappings element whose mapping children become
 * per-activity consent mappings; without that element, ActivityConsentMappings is not assigned
 * here.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Gdpr;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.Common.Service.Gdpr
{
    /// <summary>
    /// Provider nastaveni GDPR validace aktivit.
    /// Cte XML z moduleSettings.
    /// </summary>
    public class GdprActivityValidationSettingsProvider : BaseSettingsProvider<GdprActivityValidationSettings>
    {
        /// <summary>
        /// <see cref="BaseSettingsProvider{TSetting}.ParseSettings"/>
        /// </summary>
        public override GdprActivityValidationSettings ParseSettings(ModuleSetting ms)
        {
            var result = new GdprActivityValidationSettings
            {
                ConsentProfileKey = ms.GetValue("consent-profile-key"),
                ClmConsentValue = ms.GetValue("clm-consent-value"),
                ClmIsHardBlock = ParseBool(ms.GetValue("clm-hard-block"), false),
                ClmWarningText = ms.GetValue("clm-warning-text")
            };

            // Null-conditional access means a setting with no XML data or no root element is
            // handled like one without mappings.
            var mappingsElement = ms.Data?.Root?.Element("mappings");
            if (mappingsElement != null)
            {
                // A mapping is kept only when it has a consent-value and an activity-type-id that
                // parses as a Guid; others are dropped silently, so activity-type-id="abc" is
                // skipped. Missing optional attributes become null, and a missing hard-block
                // becomes false.
                result.ActivityConsentMappings = mappingsElement.Elements("mapping")
                    .Where(el =>
                        el.Attribute("activity-type-id") != null &&
                        el.Attribute("consent-value") != null &&
                        System.Guid.TryParse(el.Attribute("activity-type-id").Value, out _))
                    .Select(el => new GdprConsentMapping
                    {
                        ActivityTypeId = new System.Guid(el.Attribute("activity-type-id").Value),
                        ActivityTypeKey = el.Attribute("activity-type-key")?.Value,
                        RequiredConsentValue = el.Attribute("consent-value").Value,
                        IsHardBlock = ParseBool(el.Attribute("hard-block")?.Value, false),
                        WarningText = el.Attribute("warning-text")?.Value
                    })
                    .ToList();
            }

            return result;
        }

        private static bool ParseBool(string value, bool defaultValue)
        {
            return bool.TryParse(value, out var b) ? b : defaultValue;
        }
    }
}
