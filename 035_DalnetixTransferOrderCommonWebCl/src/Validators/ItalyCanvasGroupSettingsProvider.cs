/*
 * Reads named product groups into ItalyCanvasGroupSettings from the groups section of a module
 * setting. Each group needs name, pieces and discount attributes and may list up to nineteen
 * product ids. An unparsable pieces, discount or product value throws ArgumentOutOfRangeException
 * naming the group.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TransferOrder.Common.Validators;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient.Validators
{
    public class ItalyCanvasGroupSettingsProvider : BaseSettingsProvider<ItalyCanvasGroupSettings>
    {
        public override ItalyCanvasGroupSettings ParseSettings(ModuleSetting ms)
        {
            var settings = new ItalyCanvasGroupSettings { Groups = new List<ItalyCanvasGroup>() };

            // The groups section is required, and so are name, pieces and discount on each group:
            // any of them missing throws a NullReferenceException. Elements nested at any depth
            // count as groups.
            foreach (var groupElement in ms.Data.Root.Element("groups").DescendantNodes().OfType<XElement>())
            {
                var group = new ItalyCanvasGroup { ProductIds = new List<Guid>()};
                group.Name = groupElement.Attribute("name").Value;
                // pieces is parsed without an explicit culture, so it follows the current one,
                // unlike discount.
                if (!int.TryParse(groupElement.Attribute("pieces").Value, out var pieces))
                {
                    throw new ArgumentOutOfRangeException("pieces", string.Format("Group {0} has invalid number of total pieces '{1}'", group.Name, groupElement.Attribute("pieces").Value));
                }
                group.Pieces = pieces;

                // Uses the invariant culture, so the decimal separator does not depend on the
                // server locale.
                if (!decimal.TryParse(groupElement.Attribute("discount").Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal discount))
                {
                    throw new ArgumentOutOfRangeException("discount", string.Format("Group {0} has invalid discount '{1}'", group.Name, groupElement.Attribute("discount").Value));
                }
                group.Discount = discount;

                // Scans product-1 through product-19 and stops at the first absent attribute, so
                // numbering must be contiguous. An empty value is skipped without stopping the
                // scan. For example, product-1, product-2="" and product-3 yield two ids, while
                // product-1 and product-3 alone yield one.
                for (int productAttrNo = 1; productAttrNo < 20; productAttrNo++)
                {
                    var productIdAttr = $"product-{productAttrNo}";
                    var attr = groupElement.Attribute(productIdAttr);

                    if (attr == null)
                    {
                        break;
                    }
                    if (!string.IsNullOrEmpty(attr.Value))
                    {
                        if (!Guid.TryParse(attr.Value, out var productId))
                        {
                            throw new ArgumentOutOfRangeException(productIdAttr, string.Format("Group {0} has invalid product specified '{1}'", group.Name, attr.Value));
                        }
                        group.ProductIds.Add(productId);
                    }
                }

                settings.Groups.Add(group);
            }

            return settings;
        }
    }
}
