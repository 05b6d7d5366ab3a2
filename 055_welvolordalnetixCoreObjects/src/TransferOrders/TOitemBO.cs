/*
 * Wraps a single TOitemVO for the business-object layer and passes save, find and list calls
 * straight to the TOitemDO singleton. GetRatios is the only logic of its own: it reads paid and
 * free counts out of the item's Settings XML. It accepts the ratios element either at the top
 * level or under a settings element.
 */
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;

namespace welvolor.dalnetix.Core.Objects.TransferOrders
{
    public class TOitemBO : IBusinessObject
    {
        private TOitemVO _vo = new TOitemVO();

        public TOitemBO()
        {
        }

        public TOitemBO(TOitemVO pVO)
        {
            // A null argument is replaced by an empty value object, so Values is not null right
            // after construction.
            _vo = (pVO == null ? new TOitemVO() : pVO);
        }

        public TOitemVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool SyncSave(TOitemVO pTOitem)
        {
            return TOitemDO.Instance.SyncSave(pTOitem);
        }

        public static bool Save(TOitemVO pTOitem, UserVO pChangeUser)
        {
            return TOitemDO.Instance.SaveValue(pTOitem, pChangeUser);
        }

        public TOitemVO Find(TOitemVO pTOitem)
        {
            return TOitemDO.Instance.Find(pTOitem);
        }

        public static IEnumerable<TOitemVO> List()
        {
            return TOitemDO.Instance.List();
        }

        public static List<TOitemVO> ListByDate(DateTime? from, DateTime? to)
        {
            return TOitemDO.Instance.ListByDate(from, to);
        }

        public static List<Ratio> GetRatios(TOitemVO pItem)
        {
            List<Ratio> ratios = new List<Ratio>();

            if (pItem != null && pItem.Settings != null)
            {
                XmlNodeList xmlRatios = null;

                // The top-level ratios layout is checked first, and settings/ratios is used only
                // when no top-level ratios element exists. If neither is present, the returned
                // list stays empty.
                if (pItem.Settings.SelectNodes("ratios") != null &&
                    pItem.Settings.SelectNodes("ratios").Count > 0)
                {
                    xmlRatios = pItem.Settings.SelectNodes("ratios/ratio");
                }
                else if (pItem.Settings.SelectNodes("settings/ratios") != null &&
                         pItem.Settings.SelectNodes("settings/ratios").Count > 0)
                {
                    xmlRatios = pItem.Settings.SelectNodes("settings/ratios/ratio");
                }

                if (xmlRatios != null)
                {
                    // Each ratio node becomes one Ratio(paid, free) in document order; for example
                    // a node with paid 3 and free 1 gives Ratio(3, 1).
                    ratios.AddRange(xmlRatios.Cast<XmlNode>()
                        .Select(xmlRatio => new Ratio(
                            XmlHelper.getNodeIntAttributeValue(xmlRatio, "paid"),
                            XmlHelper.getNodeIntAttributeValue(xmlRatio, "free"))));
                }
            }

            return ratios;
        }
    }
}
