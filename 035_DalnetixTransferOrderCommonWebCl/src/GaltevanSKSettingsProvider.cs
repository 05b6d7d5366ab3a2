/*
 * Turns a module setting's XML document into a GaltevanSKSettings holding three sequences:
 * discount levels keyed by brutto range, the same levels narrowed by a profile id and value, and
 * the Guids listed under skipped-states-ids-for-calculator. Each section is optional, and a
 * missing one yields an empty list. The projections are assigned without ToList, so their
 * attributes are parsed each time a sequence is enumerated, not during ParseSettings.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class GaltevanSKSettingsProvider : BaseSettingsProvider<GaltevanSKSettings>
    {
        public override GaltevanSKSettings ParseSettings(ModuleSetting ms)
        {
            var settings = new GaltevanSKSettings();

            var discountByBruttoLevels = ms.Data.Root.Element("discount-by-brutto-levels");
            // Every element below the section, at any depth, becomes one level. A missing or empty
            // level-from gives decimal.MinValue and a missing or empty level-to gives null. For
            // example, level-from="1000.5" discount="5" yields 1000.5, null and 5. For discount
            // and template-id only presence is checked, so an empty value throws when the sequence
            // is enumerated.
            settings.DiscountByBruttoLevels = discountByBruttoLevels != null ? discountByBruttoLevels.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new DiscountByBruttoLevel()
            {
                LevelFrom = (keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value)) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                LevelTo = (keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value)) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : null,
                Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? new Guid(keyEl.Attribute("template-id").Value) : Guid.Empty
            }) : new List<DiscountByBruttoLevel>();

            var discountByBruttoLevelsForProfile = ms.Data.Root.Element("discount-by-brutto-levels-and-profile");
            // Parses exactly like the plain levels above, and adds profile-id (Guid.Empty when
            // absent) and profile-value (empty string when absent).
            settings.DiscountByBruttoLevelsAndProfiles = discountByBruttoLevelsForProfile != null ? discountByBruttoLevelsForProfile.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new DiscountByBruttoLevelAndProfile()
            {
                LevelFrom = (keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value)) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                LevelTo = (keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value)) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : null,
                Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? new Guid(keyEl.Attribute("template-id").Value) : Guid.Empty,
                ProfileId = keyEl.Attributes().Any(p => p.Name == "profile-id") ? new Guid(keyEl.Attribute("profile-id").Value) : Guid.Empty,
                ProfileValue = keyEl.Attributes().Any(p => p.Name == "profile-value") ? keyEl.Attribute("profile-value").Value : string.Empty
            }) : new List<DiscountByBruttoLevelAndProfile>();


            var skippedStatesIdsForCalculator = ms.Data.Root.Element("skipped-states-ids-for-calculator");
            // Each descendant element's text must be a Guid. An empty or malformed one throws only
            // when this deferred sequence is enumerated.
            settings.SkippedStatesForCalculator = skippedStatesIdsForCalculator != null ? skippedStatesIdsForCalculator.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new Guid(keyEl.Value)) : new List<Guid>();

            return settings;
        }
    }
}
