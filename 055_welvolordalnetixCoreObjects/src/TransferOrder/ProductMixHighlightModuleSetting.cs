/*
 * Turns the XML stored under the TO_PRODUCT_MIX_HIGHLIGHT setting key into product mix highlights.
 * The first read of Highlights parses the inherited Data document and caches the result. Each
 * entry's period is resolved against PeriodBO, and brand ids are expanded into product ids through
 * ProductSL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Core.Objects.TransferOrder;

public class ProductMixHighlightModuleSetting : ModuleSettingVO
{
    private const string EL_NAME = "name";
    private const string EL_BRAND = "brand-id-";
    private const string EL_PRODUCT = "product-id-";
    private const string EL_PERIOD = "period-id";

    /// <summary>
    /// Null until Highlights is first read; after Load it holds the parsed list, which is not
    /// reloaded.
    /// </summary>
    private List<ProductMixHighlight> _highlights;

    public override string SettingsKey => "TO_PRODUCT_MIX_HIGHLIGHT";

    public List<ProductMixHighlight> Highlights
    {
        get
        {
            if (_highlights == null) Load();

            return _highlights;
        }
    }

    private void Load()
    {
        var vPeriods = PeriodBO.listPeriods();
        _highlights = new List<ProductMixHighlight>();

        if (Data.Root.Element("highlights") == null)
            return;

        var cnt = 0;
        // DescendantNodes walks every nested level, so each element anywhere below highlights
        // becomes one highlight, not only direct children.
        foreach (var limitEl in Data.Root.Element("highlights").DescendantNodes().OfType<XElement>())
        {
            var limit = new ProductMixHighlight
            {
                Name = limitEl.Attribute(EL_NAME)?.Value,
                Products = new List<Guid>(),
            };

            // The period Id's string form is compared case-insensitively with the period-id
            // attribute. No match throws, and cnt in the message gives the zero-based position of
            // the offending entry.
            var period = vPeriods.FirstOrDefault(x => x.Id.ToString().ToLower() == limitEl.Attribute(EL_PERIOD).Value.ToLower());
            if (period == null)
                throw new ArgumentOutOfRangeException(EL_PERIOD, $"ProductMixHighlightModuleSetting {cnt} has invalid period '{limitEl.Attribute(EL_PERIOD).Value}'");
            limit.Period = period;

            // Reads brand-id-1 upward, at most 20, and stops at the first missing attribute. With
            // only brand-id-1 and brand-id-3 present, brand-id-3 is never read. An empty value
            // only skips its own slot.
            for (var i = 1; i <= 20; i++)
            {
                var elAttr = limitEl.Attribute(EL_BRAND + i.ToString());
                if (elAttr == null)
                    break;

                if (string.IsNullOrEmpty(elAttr.Value))
                    continue;

                var brandId = Guid.TryParse(elAttr.Value, out var gVal)
                    ? gVal
                    : throw new ArgumentOutOfRangeException(EL_BRAND + i.ToString(), $"ProductMixHighlight {cnt} has invalid brands specified '{elAttr.Value}'");

                //add all brand products
                var brandProducts = ProductSL.Instance.List.Where(x => x.Brand.Id == brandId).Select(x => x.Id).ToList();
                limit.Products.AddRange(brandProducts);
            }

            // Same numbering rules as the brand loop. Product ids are added without checking that
            // the product exists, and ids from both loops may repeat.
            for (var i = 1; i <= 20; i++)
            {
                var elAttr = limitEl.Attribute(EL_PRODUCT + i.ToString());
                if (elAttr == null)
                    break;

                if (string.IsNullOrEmpty(elAttr.Value))
                    continue;

                var productId = Guid.TryParse(elAttr.Value, out var gVal)
                    ? gVal
                    : throw new ArgumentOutOfRangeException(EL_PRODUCT + i.ToString(), $"ProductMixHighlight {cnt} has invalid products specified '{elAttr.Value}'");

                limit.Products.Add(productId);
            }
            _highlights.Add(limit);
            cnt++;
        }
    }
}
