/*
 * Turns a module setting's XML into DiscountByLevelSettings with four lists: brutto-level,
 * molecule-level and pieces-count discounts, plus special offer codes per distributor.
 * ParseSettings hands the brutto group to the public static ParseDiscountByBruttoLevel, which
 * DiscountByBruttoLevelSettingsProvider also calls, and then reads the other three groups itself.
 * Each group is optional, and a missing group element gives an empty list. Level and discount
 * numbers are parsed with the invariant culture, so "2.5" means two and a half whatever the server
 * locale.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class DiscountByLevelSettingsProvider : BaseSettingsProvider<DiscountByLevelSettings>
    {
        #region ISettingsProvider<DiscountByLevelSettings> Members

        public override DiscountByLevelSettings ParseSettings(ModuleSetting ms)
        {
            var root = ms.Data.Root;
            var tempModuleSetting = new DiscountByLevelSettings();

            ParseDiscountByBruttoLevel(root, tempModuleSetting);

            // Load DiscountByMoleculeLevel-s
            var groupEl = root.Element("discount-by-molecules-levels");
            // Each element below the group, at any depth, becomes one DiscountByMoleculeLevel.
            // Missing bounds fall back to decimal.MinValue and decimal.MaxValue, so a level with
            // only level-from="10" covers 10 upward with no upper limit. A missing discount
            // becomes zero, fsm-type-key becomes empty and max-molecules becomes 0. Unlike the
            // special-offer list, no ToList follows this Select.
            tempModuleSetting.DiscountByMoleculeLevels = groupEl != null ? groupEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new DiscountByMoleculeLevel
            {
                LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from" && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value)) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : decimal.MaxValue,
                Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                MaxMolecules = keyEl.Attributes().Any(p => p.Name == "max-molecules") ? int.Parse(keyEl.Attribute("max-molecules").Value) : 0,
            }) : new List<DiscountByMoleculeLevel>();

            // Load DiscountByPiecesCountLevel-s
            groupEl = root.Element("discount-by-pieces-count-levels");
            // Same pattern with integer bounds: a missing or empty level-from or level-to falls
            // back to int.MinValue or int.MaxValue, and a missing template-id gives Guid.Empty. A
            // template-id that is not a Guid makes the Guid constructor throw.
            tempModuleSetting.DiscountByPiecesCountLevels = groupEl != null ? groupEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new DiscountByPiecesCountLevel
            {
                LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? int.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : int.MinValue,
                LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? int.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : int.MaxValue,
                Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? new Guid(keyEl.Attribute("template-id").Value) : Guid.Empty,
            }) : new List<DiscountByPiecesCountLevel>();

            // Load SpecialOfferCodeForDistributor-s
            groupEl = root.Element("special-offer-code-for-distributors");
            // Only direct child elements are read here. Entries whose code is missing, empty or
            // whitespace are dropped, so an element with code=" " adds no offer.
            tempModuleSetting.SpecialOfferCodeForDistributors = groupEl != null ? groupEl.Elements().Select(keyEl => new
            {
                keyEl,
                offer = new SpecialOfferCodeForDistributor
                {
                    Code = keyEl.Attributes().Any(p => p.Name == "code") ? keyEl.Attribute("code").Value : string.Empty,
                    DistributorId = keyEl.Attributes().Any(p => p.Name == "distributor") ? new Guid(keyEl.Attribute("distributor").Value) : Guid.Empty,
                    FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty
                }
            }).Where(e => !string.IsNullOrWhiteSpace(e.offer.Code)).Select(e => e.offer).ToList() : new List<SpecialOfferCodeForDistributor>();


            return tempModuleSetting;
        }

        /// <summary>
        /// Fills tms.DiscountByBruttoLevels from the discount-by-brutto-levels group and returns
        /// that element, or null when it is absent; both ParseSettings callers discard the return
        /// value. A missing or empty level-to stays null instead of a maximum. So level-from="100"
        /// discount="5" yields LevelFrom 100, LevelTo null, Discount 5, an empty FSMTypeKey and
        /// TemplateId Guid.Empty. A missing level-from becomes decimal.MinValue.
        /// </summary>
        public static XElement ParseDiscountByBruttoLevel(XElement root, DiscountByLevelSettings tms)
        {
            // Load DiscountByBruttoLevelSettings-s
            var groupEl = root.Element("discount-by-brutto-levels");
            tms.DiscountByBruttoLevels = groupEl != null ? groupEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new DiscountByBruttoLevel
            {
                LevelFrom = keyEl.Attributes().Any(p => p.Name == "level-from") && !string.IsNullOrEmpty(keyEl.Attribute("level-from").Value) ? decimal.Parse(keyEl.Attribute("level-from").Value, CultureInfo.InvariantCulture) : decimal.MinValue,
                LevelTo = keyEl.Attributes().Any(p => p.Name == "level-to") && !string.IsNullOrEmpty(keyEl.Attribute("level-to").Value) ? decimal.Parse(keyEl.Attribute("level-to").Value, CultureInfo.InvariantCulture) : null,
                Discount = keyEl.Attributes().Any(p => p.Name == "discount") ? decimal.Parse(keyEl.Attribute("discount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                FSMTypeKey = keyEl.Attributes().Any(p => p.Name == "fsm-type-key") ? keyEl.Attribute("fsm-type-key").Value : string.Empty,
                TemplateId = keyEl.Attributes().Any(p => p.Name == "template-id") ? new Guid(keyEl.Attribute("template-id").Value) : Guid.Empty,
            }) : new List<DiscountByBruttoLevel>();

            return groupEl;
        }

        #endregion
    }
}
