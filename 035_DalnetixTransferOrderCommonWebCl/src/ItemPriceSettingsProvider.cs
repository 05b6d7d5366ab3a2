/*
 * Builds ItemPriceSettings from a module setting's XML: key/decimal pairs from vat-levels, column
 * names from cols-names, and rate bands from values-by-level. Each section is optional and gives
 * an empty list when missing. Every section is copied into a List at once, so a malformed number
 * throws inside ParseSettings itself.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class ItemPriceSettingsProvider : BaseSettingsProvider<ItemPriceSettings>
    {
        public override ItemPriceSettings ParseSettings(ModuleSetting ms)
        {
            var root = ms.Data.Root;
            var settings = new ItemPriceSettings();

            var vatLevels = root.Element("vat-levels");
            settings.VatLevels = ParseListKeyValue(vatLevels);

            var cols = root.Element("cols-names");
            // Each descendant element contributes its text in document order, so an empty element
            // keeps its position as an empty string. An element's Value also includes the text of
            // any nested elements.
            settings.ColsNames = cols != null ?
                cols.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => !string.IsNullOrEmpty(keyEl.Value) ? keyEl.Value : "").ToList() : new List<string>();

            var valuesByLevel = root.Element("values-by-level");
            // Missing or empty from, rate and starting-fix default to 0, and to defaults to null.
            // For example, from="100" to="" rate="0.2" gives LevelFrom 100, LevelTo null, Rate 0.2
            // and StartingFix 0.
            settings.ValuesByLevel = valuesByLevel != null ? valuesByLevel.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new ValuesByLevel()
            {
                LevelFrom = (keyEl.Attributes().Any(p => p.Name == "from") && !string.IsNullOrEmpty(keyEl.Attribute("from").Value)) ? decimal.Parse(keyEl.Attribute("from").Value, CultureInfo.InvariantCulture) : 0,
                LevelTo = (keyEl.Attributes().Any(p => p.Name == "to") && !string.IsNullOrEmpty(keyEl.Attribute("to").Value)) ? decimal.Parse(keyEl.Attribute("to").Value, CultureInfo.InvariantCulture) : null,
                Rate = (keyEl.Attributes().Any(p => p.Name == "rate") && !string.IsNullOrEmpty(keyEl.Attribute("rate").Value)) ? decimal.Parse(keyEl.Attribute("rate").Value, CultureInfo.InvariantCulture) : 0,
                StartingFix = (keyEl.Attributes().Any(p => p.Name == "starting-fix") && !string.IsNullOrEmpty(keyEl.Attribute("starting-fix").Value)) ? decimal.Parse(keyEl.Attribute("starting-fix").Value, CultureInfo.InvariantCulture) : 0,
                Key = keyEl.Attributes().Any(p => p.Name == "key") ? keyEl.Attribute("key").Value : string.Empty
            }).ToList()
            : new List<ValuesByLevel>();

            return settings;
        }

        /// <summary>
        /// A null element gives an empty list. Otherwise each descendant element becomes one pair,
        /// with a missing key as an empty string and a missing or empty value as zero. Duplicate
        /// keys stay as separate pairs.
        /// </summary>
        private List<KeyValuePair<string, decimal>> ParseListKeyValue(XElement e)
        {
            return e != null ? e.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new KeyValuePair<string, decimal>(
                    keyEl.Attributes().Any(p => p.Name == "key") ? keyEl.Attribute("key").Value : string.Empty,
                    (keyEl.Attributes().Any(p => p.Name == "value") && !string.IsNullOrEmpty(keyEl.Attribute("value").Value)) ? decimal.Parse(keyEl.Attribute("value").Value, CultureInfo.InvariantCulture) : decimal.Zero)
                ).ToList() : new List<KeyValuePair<string, decimal>>();
        }

    }
}
