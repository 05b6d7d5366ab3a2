/*
 * Parses the modulo-list section of a module setting's XML into ModuloAmount entries, each with an
 * optional validity window, a product id and an integer modulo. A missing section gives an empty
 * list. The list is built immediately, so an unparsable value throws inside ParseSettings.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System.Globalization;
using System.Xml.Linq;


namespace Dalnetix.TransferOrder.Common.WebClient
{

    public class ModuloAmountSettingsProvider : BaseSettingsProvider<ModuloAmountSettings>
    {
        public override ModuloAmountSettings ParseSettings(ModuleSetting ms)
        {
            var root = ms.Data.Root;
            var settings = new ModuloAmountSettings();

            var moduloAmountList = root.Element("modulo-list");
            // Missing or empty attributes fall back to null dates, Guid.Empty and 0. Present
            // values must parse, with dates and the integer read under the invariant culture. For
            // example, an element with only modulo="6" gives null dates, Guid.Empty and 6.
            settings.ModuloList = moduloAmountList != null ? moduloAmountList.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => new ModuloAmountSettings.ModuloAmount
                {
                    ValidFrom = (keyEl.Attributes().Any(p => p.Name == "valid-from") && !string.IsNullOrEmpty(keyEl.Attribute("valid-from")?.Value)) ? DateTime.Parse(keyEl.Attribute("valid-from")?.Value, CultureInfo.InvariantCulture) : null,
                    ValidTo = (keyEl.Attributes().Any(p => p.Name == "valid-to") && !string.IsNullOrEmpty(keyEl.Attribute("valid-to")?.Value)) ? DateTime.Parse(keyEl.Attribute("valid-to")?.Value, CultureInfo.InvariantCulture) : null,
                    ProductId = (keyEl.Attributes().Any(p => p.Name == "product-id") && !string.IsNullOrEmpty(keyEl.Attribute("product-id")?.Value)) ? Guid.Parse(keyEl.Attribute("product-id")?.Value) : Guid.Empty,
                    Modulo = (keyEl.Attributes().Any(p => p.Name == "modulo") && !string.IsNullOrEmpty(keyEl.Attribute("modulo")?.Value)) ? int.Parse(keyEl.Attribute("modulo")?.Value, CultureInfo.InvariantCulture) : 0
                }).ToList()
                : new List<ModuloAmountSettings.ModuloAmount>();

            return settings;
        }
    }
}
