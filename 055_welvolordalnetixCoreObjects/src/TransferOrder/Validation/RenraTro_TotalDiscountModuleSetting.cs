/*
 * Builds RenraTro_TotalDiscount limits from the setting data. Each limit's period is resolved
 * against the list returned by PeriodBO. The loader also parses each limit's optional brand and
 * profile, its piece range, minimal gross value, maximal discount and order template ids. Limits
 * are built on first read and cached for the life of the instance. A value that does not parse, or
 * a period id with no match, throws ArgumentOutOfRangeException naming the attribute and the
 * limit's position, so one bad entry stops the whole load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    /// <summary>
    /// Holds total discount caps read from the "limits" element of the module setting data; each
    /// child element becomes one RenraTro_TotalDiscount, in document order.
    /// </summary>
    public class RenraTro_TotalDiscountModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// Attribute names read from each limit element; the template attributes are numbered and
        /// built in the loop instead.
        /// </summary>
        private const string EL_BRAND = "brand-id";
        private const string EL_PROFILE = "profile-id";
        private const string EL_PROFILEVALUE = "profile-value";
        private const string EL_PERIOD = "period-id";
        private const string EL_PIECESFROM = "pieces-from";
        private const string EL_PIECESTO = "pieces-to";
        private const string EL_MINBRUTO = "min-bruto";
        private const string EL_MAXDISCOUNT = "max-discount";

        #region Properties

        public override string SettingsKey { get { return "TO_TOTALDISCOUNTLIMITS_RENRATRO"; } }
        
        private List<RenraTro_TotalDiscount> _limits = null;
        /// <summary>
        /// A null field means the limits are not loaded yet. After LoadLimits it holds a list,
        /// which is empty when the limits element is absent.
        /// </summary>
        public List<RenraTro_TotalDiscount> Limits
        {
            get
            {
                if (_limits == null)
                {
                    LoadLimits();
                }
                return _limits;
            }
        }

        #endregion

        private void LoadLimits()
        {
            // The period list is fetched before the limits element is checked, so it is read even
            // when the setting has no limits.
            List<PeriodVO> periodList = PeriodBO.listPeriods();
            _limits = new List<RenraTro_TotalDiscount>();
            XElement xlimit = Data.Root.Element("limits");
            if (xlimit == null) return;

            // Counts limits in document order, starting at 0, and appears only in error messages.
            int idx = 0;
            // Takes every element nested under limits, not only direct children.
            foreach (XElement limitEl in xlimit.DescendantNodes().OfType<XElement>())
            {
                RenraTro_TotalDiscount limit = new RenraTro_TotalDiscount();
                limit.TOTemplates = new List<Guid>();

                // The period-id attribute must be present. It is compared with each period's id as
                // lower-case text, so the letter case of the GUID in the data does not matter.
                PeriodVO per = periodList.FirstOrDefault(x => x.Id.ToString().ToLower() == limitEl.Attribute(EL_PERIOD).Value.ToLower());
                if (per == null)
                {
                    throw new ArgumentOutOfRangeException(EL_PERIOD, String.Format("TotalDiscountLimit {0} has invalid period '{1}'", idx.ToString(),
                                                                                   limitEl.Attribute(EL_PERIOD).Value));
                }
                limit.Period = per;

                // Brand and profile are optional: a missing or empty attribute leaves the property
                // at its default, while a non-empty value must be a GUID.
                if (limitEl.Attribute(EL_BRAND) != null)
                {
                    XAttribute xa = limitEl.Attribute(EL_BRAND);
                    if (!String.IsNullOrEmpty(xa.Value))
                    {
                        Guid brandId;
                        if (!Guid.TryParse(xa.Value, out brandId))
                        {
                            throw new ArgumentOutOfRangeException(EL_BRAND, String.Format("TotalDiscountLimit {0} has invalid Brand specified '{1}'", idx.ToString(),
                                                                                          xa.Value));
                        }

                        limit.BrandId = brandId;
                    }
                }

                if (limitEl.Attribute(EL_PROFILE) != null)
                {
                    XAttribute xa = limitEl.Attribute(EL_PROFILE);
                    if (!String.IsNullOrEmpty(xa.Value))
                    {
                        Guid profileId;
                        if (!Guid.TryParse(xa.Value, out profileId))
                        {
                            throw new ArgumentOutOfRangeException(EL_PROFILE, String.Format("TotalDiscountLimit {0} has invalid Profile specified '{1}'", idx.ToString(),
                                                                                            xa.Value));
                        }

                        limit.ProfileId = profileId;
                    }
                }

                // The profile value is kept as raw text. The validator compares it by exact string
                // equality with the institution's field value.
                if (limitEl.Attribute(EL_PROFILEVALUE) != null)
                {
                    XAttribute xa = limitEl.Attribute(EL_PROFILEVALUE);
                    limit.ProfileValue = xa.Value;
                }

                // The four numeric attributes must be present, but an empty value leaves the
                // property at its default. An empty pieces-to leaves PiecesTo unset, which the
                // validator treats as no upper bound.
                if (limitEl.Attribute(EL_PIECESFROM).Value != string.Empty)
                {
                    int piecesOfProducts;
                    if (!Int32.TryParse(limitEl.Attribute(EL_PIECESFROM).Value, out piecesOfProducts))
                    {
                        throw new ArgumentOutOfRangeException(EL_PIECESFROM, String.Format("TotalDiscountLimit {0} has invalid Minimal Amount of products '{1}'", idx.ToString(),
                                                                                           limitEl.Attribute(EL_PIECESFROM).Value));
                    }

                    limit.PiecesFrom = piecesOfProducts;
                }
                
                if (limitEl.Attribute(EL_PIECESTO).Value != string.Empty)
                {
                    int piecesOfProducts;
                    if (!Int32.TryParse(limitEl.Attribute(EL_PIECESTO).Value, out piecesOfProducts))
                    {
                        throw new ArgumentOutOfRangeException(EL_PIECESTO, String.Format("TotalDiscountLimit {0} has invalid Maximal Amount of products '{1}'", idx.ToString(),
                                                                                         limitEl.Attribute(EL_PIECESTO).Value));
                    }

                    limit.PiecesTo = piecesOfProducts;
                }

                // Both decimal attributes are parsed with the current culture, so the decimal
                // separator in the data has to match the culture the process runs under.
                if (limitEl.Attribute(EL_MAXDISCOUNT).Value != string.Empty)
                {
                    decimal maxdiscount;
                    if (!decimal.TryParse(limitEl.Attribute(EL_MAXDISCOUNT).Value, out maxdiscount))
                    {
                        throw new ArgumentOutOfRangeException(EL_MAXDISCOUNT, String.Format("TotalDiscountLimit {0} has invalid MaxFidel of products '{1}'", idx.ToString(),
                                                                                          limitEl.Attribute(EL_MAXDISCOUNT).Value));
                    }

                    // This value is the cap that the validator compares with the order's total
                    // discount.
                    limit.MaximalTotalFid = maxdiscount;
                }

                if (limitEl.Attribute(EL_MINBRUTO).Value != string.Empty)
                {
                    decimal discount;
                    if (!decimal.TryParse(limitEl.Attribute(EL_MINBRUTO).Value, out discount))
                    {
                        throw new ArgumentOutOfRangeException(EL_MINBRUTO, String.Format("TotalDiscountLimit {0} has invalid MinBruto of products '{1}'", idx.ToString(),
                                                                                 limitEl.Attribute(EL_MINBRUTO).Value));
                    }

                    limit.BrutoMinimal = discount;
                }
                
                
                // Order template ids are read from to-template-1 through to-template-19, stopping
                // at the first missing attribute and skipping empty ones. An empty TOTemplates
                // list makes the limit apply to every template.
                for (int i = 1; i < 20; i++)
                {
                    XAttribute direktleverAtt = limitEl.Attribute("to-template-" + i.ToString());
                    if (direktleverAtt == null) break;
                    if (!String.IsNullOrEmpty(direktleverAtt.Value))
                    {
                        Guid rel;
                        if (!Guid.TryParse(direktleverAtt.Value, out rel))
                        {
                            throw new ArgumentOutOfRangeException("to-template-" + i.ToString(), String.Format("TotalDiscountLimit {0} has invalid free product specified '{1}'",
                                                                                                               idx.ToString(), direktleverAtt.Value));
                        }
                        limit.TOTemplates.Add(rel);
                    }
                }

                _limits.Add(limit);
                idx++;
            }
        }
    }
}
