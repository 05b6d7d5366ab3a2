/*
 * Parses the TO_CANVAS module setting into product groups, each with a name, a piece threshold, a
 * base discount and its product ids; the canvas discount check uses these groups. Groups is filled
 * on first read and cached per instance. A malformed value stops the load with an
 * ArgumentOutOfRangeException that names the group and the bad text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    /// <summary>
    /// One group. Pieces is the quantity the group's products must reach together in an order, and
    /// Discount is the base cap that the validator widens by its own limit.
    /// </summary>
    internal class ItalyCanvasGroup
    {
        public string Name { get; set; }

        public int Pieces { get; set; }

        public decimal Discount { get; set; }

        public List<Guid> ProductIds { get; set; }
    }

    internal class ItalyCanvasModuleSetting : ModuleSettingVO
    {
        private List<ItalyCanvasGroup> _groups = null;
        
        public override string SettingsKey { get { return "TO_CANVAS"; } }

        public List<ItalyCanvasGroup> Groups
        {
            get
            {
                if (_groups == null)
                {
                    LoadGroups();
                }
                return _groups;
            }
        }

        private void LoadGroups()
        {
            _groups = new List<ItalyCanvasGroup>();
            // Every element nested anywhere under groups becomes a group and must carry name,
            // pieces and discount attributes. Pieces is parsed with the current culture. Discount
            // is parsed with the invariant culture, so a dot is always the decimal separator.
            foreach (var group in Data.Root.Element("groups").DescendantNodes().OfType<System.Xml.Linq.XElement>())
            {
                ItalyCanvasGroup grp = new ItalyCanvasGroup();
                grp.ProductIds = new List<Guid>();

                grp.Name = group.Attribute("name").Value;

                int pieces;
                if (!Int32.TryParse(group.Attribute("pieces").Value, out pieces))
                {
                    throw new ArgumentOutOfRangeException("pieces", String.Format("Group {0} has invalid number of total pieces '{1}'", grp.Name, group.Attribute("pieces").Value));
                }
                grp.Pieces = pieces;

                decimal discount;
                if (!Decimal.TryParse(group.Attribute("discount").Value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out discount))
                {
                    throw new ArgumentOutOfRangeException("discount", String.Format("Group {0} has invalid discount '{1}'", grp.Name, group.Attribute("discount").Value));
                }
                grp.Discount = discount;

                // Products are read from product-1 up to product-19. The first missing attribute
                // ends the list, while an empty one is skipped and the next number is still read.
                for (int i = 1; i < 20; i++)
                {
                    var prdAtt = group.Attribute("product-" + i.ToString());
                    if (prdAtt == null) break;
                    if (!String.IsNullOrEmpty(prdAtt.Value))
                    {
                        Guid pId;
                        if (!Guid.TryParse(prdAtt.Value, out pId))
                        {
                            throw new ArgumentOutOfRangeException("product-" + i.ToString(), String.Format("Group {0} has invalid product specified '{1}'", grp.Name, prdAtt.Value));
                        }
                        grp.ProductIds.Add(pId);
                    }
                }

                _groups.Add(grp);
            }
        }

    }
}
