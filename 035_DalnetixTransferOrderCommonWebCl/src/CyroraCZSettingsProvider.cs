/*
 * Builds CyroraCZSettings from the children of a module setting's XML root, filling four lists
 * from four optional container elements: discount levels by brutto amount, by molecule count and
 * by pieces count, plus special offer codes per distributor. A missing container yields an empty
 * list. The three level lists are lazy LINQ queries over every descendant element, so their
 * attributes are parsed, and bad values throw, only when a list is enumerated. The offer-code list
 * is built eagerly with ToList, so its errors surface inside ParseSettings.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class CyroraCZSettingsProvider : BaseSettingsProvider<CyroraCZSettings>
    {
        public override CyroraCZSettings ParseSettings(ModuleSetting ms)
        {
            var parsedSetting = new CyroraCZSettings();

            // These containers are read from ms.Data.Root, so they must be direct children of the
            // root element; a container nested deeper is not found and leaves its list empty.
            var discBruttoLevels = ms.Data.Root.Element("discount-by-brutto-levels");

            // A missing or empty level-from becomes decimal.MinValue, while a missing or empty
            // level-to is left null rather than set to a maximum. Discount and template-id are
            // parsed whenever they are present, so an empty discount or template-id throws.
            parsedSetting.DiscountByBruttoLevels = discBruttoLevels != null ? discBruttoLevels.DescendantNodes().Where(n => n is XElement)
                .Cast<XElement>()
                .Select(keyEl => new DiscountByBruttoLevel
                {
                    LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                    LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : null,
                    Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                    FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                    TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? Guid.Parse(keyEl.Attribute("template-id").Value) : Guid.Empty
                }) : new System.Collections.Generic.List<DiscountByBruttoLevel>();

            var discMolLevels = ms.Data.Root.Element("discount-by-molecules-levels");

            // Unlike the brutto levels, a missing or empty level-to here becomes decimal.MaxValue.
            // max-molecules defaults to 0 and is parsed by int.Parse with no culture argument, so
            // it follows the current culture.
            parsedSetting.DiscountByMoleculeLevels = discMolLevels != null ? discMolLevels.DescendantNodes().Where(n => n is XElement)
                .Cast<XElement>()
                .Select(keyEl => new DiscountByMoleculeLevel
                {
                    LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                    LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : decimal.MaxValue,
                    Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                    FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                    MaxMolecules = keyEl.Attributes().Any(p => p.Name == "max-molecules") ? int.Parse(keyEl.Attribute("max-molecules").Value) : 0,
                }) : new System.Collections.Generic.List<DiscountByMoleculeLevel>();

            var discPiec = ms.Data.Root.Element("discount-by-pieces-count-levels");

            // The bounds here are integers: an absent or empty level-from becomes int.MinValue and
            // level-to becomes int.MaxValue, so an element with neither attribute covers the whole
            // int range.
            parsedSetting.DiscountByPiecesCountLevels = discPiec != null ? discPiec.DescendantNodes().Where(n => n is XElement)
                .Cast<XElement>()
                .Select(keyEl => new DiscountByPiecesCountLevel
                {
                    LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? int.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : int.MinValue,
                    LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? int.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : int.MaxValue,
                    Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                    FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                    TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? Guid.Parse(keyEl.Attribute("template-id").Value) : Guid.Empty,
                }) : new System.Collections.Generic.List<DiscountByPiecesCountLevel>();

            var specialOfferCodeForDistributors = ms.Data.Root.Element("special-offer-code-for-distributors");

            // Only direct child elements count here, and entries whose code is missing or blank
            // are dropped after they are built. Because the distributor is still parsed for
            // dropped entries, a malformed distributor throws even when its code is blank.
            parsedSetting.SpecialOfferCodeForDistributors = specialOfferCodeForDistributors != null ? specialOfferCodeForDistributors.Elements()
                .Select(keyEl => new
                {
                    Element = keyEl,
                    offer = new SpecialOfferCodeForDistributor
                    {
                        Code = keyEl.Attributes().Any(p => p.Name == "code") ? keyEl.Attribute("code").Value : string.Empty,
                        DistributorId = keyEl.Attributes().Any(p => p.Name == "distributor") ? Guid.Parse(keyEl.Attribute("distributor").Value) : Guid.Empty,
                        FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                    }
                }).Where(e => !string.IsNullOrWhiteSpace(e.offer.Code)).Select(e => e.offer).ToList() : new System.Collections.Generic.List<SpecialOfferCodeForDistributor>();

            return parsedSetting;
        }

    }
}
