/*
 * Builds ZalrolinES_MaximalDiscountSettings from a module setting's XML, turning each element
 * under limits into one maximal-discount limit tied to a period from the Periods enumeration
 * table. Attributes are checked one after another on a single item. A bad value in a single-valued
 * field logs an error and drops that limit through continue. A bad entry in the numbered
 * distributor, template or product-criterion lists is logged, and only that entry is left out.
 * Limits that pass every check are added in document order.
 */
namespace Dalnetix.TransferOrder.Common.WebClient
{
    using Dalnetix.Common.Business.Settings;
    using Dalnetix.Common.Domain;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.EnumerationTables;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Dalnetix.Common.Service.Contract.ET;
    using Serilog;
    
    public class ZalrolinES_MaximalDiscountSettingsProvider : BaseSettingsProvider<ZalrolinES_MaximalDiscountSettings>
    {
        /// <summary>
        /// Rejected values are reported through this logger instead of being thrown.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinES_MaximalDiscountSettingsProvider>();

        /// <summary>
        /// These are the attribute names read on each limit element. The numbered lists
        /// (distributor-N, to-template-N, product-criterio-N) build their names in the loops below
        /// instead.
        /// </summary>
        private const string EL_PRODGROUP = "product-group-id";
        private const string EL_BRAND = "brand-id";
        private const string EL_PRODUCT = "product-id";
        private const string EL_PROFILE = "profile-id";
        private const string EL_PROFILEVALUE = "profile-value";
        private const string EL_PERIOD = "period-id";
        private const string EL_PIECESFROM = "pieces-from";
        private const string EL_PIECESTO = "pieces-to";
        private const string EL_MAXDISCOUNT = "max-discount";
        private const string EL_MINBRUTOFROM = "min-bruto-from";
        private const string EL_MINBRUTOTO = "min-bruto-to";
        private const string EL_AUTOTRANSFERONLY = "autotransfer-only";
        private const string EL_APPLIEDAUTOMATICALLY = "applied-automatically";
        private const string EL_APPLIEDDIRECTLYTODISCOUNT = "applied-directly-to-discount";
        private const string EL_CONDITIONAL_PRODGROUP = "conditional-product-group-id";
        private const string EL_CONDITIONAL_BRAND = "conditional-brand-id";
        private const string EL_CONDITIONAL_PRODGROUP_MINPCS = "conditional-product-group-min-pcs";
        private const string EL_CONDITIONAL_BRAND_MINPCS = "conditional-brand-id-min-pcs";
        private const string EL_MIN_VRN = "min-vrn";
        private const string EL_MIN_VRN_BY_CRITERION = "min-vrn-criterio";

        /// <summary>
        /// Each element under "limits" becomes one ZalrolinES_MaximalDiscount. A limit with any
        /// invalid required value is logged and dropped as a whole; the other limits are still
        /// returned.
        /// </summary>
        public override ZalrolinES_MaximalDiscountSettings ParseSettings(ModuleSetting ms)
        {
            var root = ms.Data.Root;

            ZalrolinES_MaximalDiscountSettings settings = new ZalrolinES_MaximalDiscountSettings();

            // Period rows are read once before the loop, and each limit's period-id is matched
            // against them.
            var periods = AbstractEnumerationTable<Periods, PeriodDto>.ET.Data;

            // Limits is set before the early return, so callers get an empty list rather than null
            // when there is no limits element.
            settings.Limits = new List<ZalrolinES_MaximalDiscount>();

            // Without a limits element the settings come back with no limits and nothing is
            // logged.
            if (root.Element("limits") == null)
                return settings;

            int itemIx = 0;

            // DescendantNodes with OfType<XElement> yields every element below limits at any
            // depth, in document order, so a nested element is also read as a limit.
            foreach (XElement limitEl in root.Element("limits").DescendantNodes().OfType<XElement>())
            {
                // Both lists start empty, so a limit with no distributor-N or to-template-N
                // attributes still has non-null collections.
                ZalrolinES_MaximalDiscount item = new ZalrolinES_MaximalDiscount()
                {
                    TOTemplates = new List<Guid>(),
                    Distributors = new List<Guid>()
                };

                // period-id is required, because the attribute is read without a null check. The
                // period Id's text and the attribute are both lowercased before comparing, so
                // letter case does not matter. With no match the limit is dropped.
                PeriodDto period = periods.FirstOrDefault(x => x.Id.ToString().ToLower() == limitEl.Attribute(EL_PERIOD).Value.ToLower());

                if (period == null)
                {
                    Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid period '{limitEl.Attribute(EL_PERIOD).Value}'");

                    continue;
                }

                // The limit's validity window comes from the period row, not from attributes on
                // the element.
                item.PeriodId = period.Id;
                item.PeriodValidFrom = period.DateFrom;
                item.PeriodValidTo = period.DateTo;

                // att and val are reused by every Guid attribute check that follows.
                XAttribute att;
                Guid val;

                // Product group, brand, product and profile share one pattern. An absent or empty
                // attribute leaves the property unset, and text that is not a Guid drops the whole
                // limit. Guid.Empty is stored as null.
                if (limitEl.Attribute(EL_PRODGROUP) != null)
                {
                    att = limitEl.Attribute(EL_PRODGROUP);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid ProductGroup specified '{att.Value}'");

                            continue;
                        }

                        item.ProductGroupId = val != Guid.Empty ? val : null;
                    }
                }

                if (limitEl.Attribute(EL_BRAND) != null)
                {
                    att = limitEl.Attribute(EL_BRAND);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Brand specified '{att.Value}'");

                            continue;
                        }

                        item.BrandId = val != Guid.Empty ? val : null;
                    }
                }

                if (limitEl.Attribute(EL_PRODUCT) != null)
                {
                    att = limitEl.Attribute(EL_PRODUCT);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Product specified '{att.Value}'");

                            continue;
                        }

                        item.ProductId = val != Guid.Empty ? val : null;
                    }
                }

                if (limitEl.Attribute(EL_PROFILE) != null)
                {
                    att = limitEl.Attribute(EL_PROFILE);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Profile specified '{att.Value}'");

                            continue;
                        }

                        item.ProfileId = val != Guid.Empty ? val : null;
                    }
                }

                // profile-value is copied as raw text without validation, and an empty value stays
                // an empty string.
                if (limitEl.Attribute(EL_PROFILEVALUE) != null)
                {
                    att = limitEl.Attribute(EL_PROFILEVALUE);
                    item.ProfileValue = att.Value;
                }

                // Distributors are numbered distributor-1 to distributor-19, and reading stops at
                // the first missing number. For example, with distributor-1 and distributor-3 only
                // the first is read. An invalid Guid here is logged but the limit is kept, and
                // Guid.Empty is skipped.
                for (int i = 1; i < 20; i++)
                {
                    att = limitEl.Attribute("distributor-" + i.ToString());

                    if (att == null)
                        break;

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid DistributorId specified '{att.Value}'");
                        }
                        else
                        {
                            if (val != Guid.Empty)
                                item.Distributors.Add(val);
                        }
                    }
                }

                // pieces-from, pieces-to and max-discount are read without a null check, so each
                // limit element must carry them. An empty value leaves the property at its
                // default, and unparseable text drops the limit.
                if (limitEl.Attribute(EL_PIECESFROM).Value != string.Empty)
                {
                    int pc;

                    // int.TryParse here uses the current culture and integer style, so "5" is
                    // accepted but "5.0" drops the limit.
                    if (!int.TryParse(limitEl.Attribute(EL_PIECESFROM).Value, out pc))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Minimal Amount of products '{limitEl.Attribute(EL_PIECESFROM).Value}'");

                        continue;
                    }

                    item.PiecesFrom = pc;
                }

                if (limitEl.Attribute(EL_PIECESTO).Value != string.Empty)
                {
                    int pct;

                    // pieces-to is parsed the same way, and nothing compares it with pieces-from,
                    // so the range is stored as given.
                    if (!int.TryParse(limitEl.Attribute(EL_PIECESTO).Value, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Maximal Amount of products '{limitEl.Attribute(EL_PIECESTO).Value}'");

                        continue;
                    }

                    item.PiecesTo = pct;
                }

                if (limitEl.Attribute(EL_MAXDISCOUNT).Value != string.Empty)
                {
                    decimal pct;

                    // NumberStyles.Any with the invariant culture takes a dot as decimal point and
                    // commas as group separators, so "1,250.5" parses as 1250.5.
                    if (!decimal.TryParse(limitEl.Attribute(EL_MAXDISCOUNT).Value, NumberStyles.Any, CultureInfo.InvariantCulture, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Discount of products '{limitEl.Attribute(EL_MAXDISCOUNT).Value}'");

                        continue;
                    }

                    item.MaxDiscount = pct;
                }

                // The minimal bruto bounds and the three flags below are optional: a missing or
                // empty attribute leaves the default.
                if (limitEl.Attribute(EL_MINBRUTOFROM) != null && limitEl.Attribute(EL_MINBRUTOFROM).Value != string.Empty)
                {
                    decimal pct;

                    if (!decimal.TryParse(limitEl.Attribute(EL_MINBRUTOFROM).Value, NumberStyles.Any, CultureInfo.InvariantCulture, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Minimal Bruto From of products '{limitEl.Attribute(EL_MINBRUTOFROM).Value}'");

                        continue;
                    }

                    item.MinimalBrutoFrom = pct;
                }

                // min-bruto-to is read like min-bruto-from, and no order between the two is
                // enforced.
                if (limitEl.Attribute(EL_MINBRUTOTO) != null && limitEl.Attribute(EL_MINBRUTOTO).Value != string.Empty)
                {
                    decimal pct;

                    if (!decimal.TryParse(limitEl.Attribute(EL_MINBRUTOTO).Value, NumberStyles.Any, CultureInfo.InvariantCulture, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid Minimal Bruto From of products '{limitEl.Attribute(EL_MINBRUTOTO).Value}'");

                        continue;
                    }

                    item.MinimalBrutoTo = pct;
                }

                if (limitEl.Attribute(EL_AUTOTRANSFERONLY) != null && limitEl.Attribute(EL_AUTOTRANSFERONLY).Value != string.Empty)
                {
                    bool pct;

                    // bool.TryParse accepts only true or false in any letter case, so "1" or "yes"
                    // drops the limit.
                    if (!bool.TryParse(limitEl.Attribute(EL_AUTOTRANSFERONLY).Value, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid IsForAutoTransfer bit of products '{limitEl.Attribute(EL_AUTOTRANSFERONLY).Value}'");

                        continue;
                    }

                    item.IsForAutoTransferOnly = pct;
                }

                if (limitEl.Attribute(EL_APPLIEDAUTOMATICALLY) != null && limitEl.Attribute(EL_APPLIEDAUTOMATICALLY).Value != string.Empty)
                {
                    bool pct;

                    // Same true/false rule as autotransfer-only: an unparseable value drops the
                    // limit even though earlier fields were valid.
                    if (!bool.TryParse(limitEl.Attribute(EL_APPLIEDAUTOMATICALLY).Value, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid AppliedAutomatically bit of products '{limitEl.Attribute(EL_APPLIEDAUTOMATICALLY).Value}'");

                        continue;
                    }

                    item.IsAppliedAutomatically = pct;
                }

                if (limitEl.Attribute(EL_APPLIEDDIRECTLYTODISCOUNT) != null && limitEl.Attribute(EL_APPLIEDDIRECTLYTODISCOUNT).Value != string.Empty)
                {
                    bool pct;

                    if (!bool.TryParse(limitEl.Attribute(EL_APPLIEDDIRECTLYTODISCOUNT).Value, out pct))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid AppliedDirectlyToDiscount bit of products '{limitEl.Attribute(EL_APPLIEDDIRECTLYTODISCOUNT).Value}'");

                        continue;
                    }

                    item.IsAppliedDirectlyToDiscount = pct;
                }

                // Templates follow the distributor pattern, numbered 1 to 19 and stopping at the
                // first gap, but here Guid.Empty is added to TOTemplates rather than skipped.
                for (int i = 1; i < 20; i++)
                {
                    att = limitEl.Attribute("to-template-" + i.ToString());

                    if (att == null)
                        break;

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        // An invalid template Guid is logged and left out while the limit itself
                        // is kept.
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid free product specified '{att.Value}'");
                        }
                        else
                        {
                            item.TOTemplates.Add(val);
                        }
                    }
                }

                // Product criteria come in numbered pairs for N from 1 to 9: product-criterio-N
                // holds a product Guid, and product-criterio-amount-N holds its minimal piece
                // count.
                item.MinimalPiecesByProduct = new Dictionary<Guid, int>();

                for (int i = 1; i < 10; i++)
                {
                    XAttribute criterionAtt = limitEl.Attribute("product-criterio-" + i.ToString());
                    XAttribute criterionValue = limitEl.Attribute("product-criterio-amount-" + i.ToString());

                    // The loop stops at the first N where either half of the pair is missing, so a
                    // complete pair after that gap is never read.
                    if (criterionAtt == null || criterionValue == null)
                        break;

                    // A criterion whose text equals Guid.Empty's string form is passed over
                    // without logging.
                    if (!string.IsNullOrEmpty(criterionAtt.Value) && criterionAtt.Value != Guid.Empty.ToString())
                    {
                        Guid productId;
                        int amount;

                        // A bad Guid or a bad amount logs one error and skips only this pair, and
                        // the limit is kept.
                        if (!Guid.TryParse(criterionAtt.Value, out productId) || !int.TryParse(criterionValue.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid product criterion '{criterionAtt.Value}'");
                        }
                        else if (item.MinimalPiecesByProduct.ContainsKey(productId))
                        {
                            // A product named by an earlier criterion is logged and left out,
                            // like a bad pair.
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has repeated product criterion '{criterionAtt.Value}'");
                        }
                        else
                        {
                            // The first pair naming a product wins, and its amount is stored as
                            // parsed with no range check.
                            item.MinimalPiecesByProduct.Add(productId, amount);
                        }
                    }
                }

                // min-vrn and min-vrn-criterio are optional decimals parsed like max-discount, and
                // unparseable text drops the limit.
                if (limitEl.Attribute(EL_MIN_VRN) != null)
                {
                    if (limitEl.Attribute(EL_MIN_VRN)?.Value != string.Empty)
                    {
                        decimal pct;

                        // For example, "0.5" gives 0.5, while "abc" logs and drops the limit.
                        if (!decimal.TryParse(limitEl.Attribute(EL_MIN_VRN)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out pct))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} Minimal VRN '{limitEl.Attribute(EL_MIN_VRN).Value}'");

                            continue;
                        }

                        item.MinimalVRN = pct;
                    }
                }

                if (limitEl.Attribute(EL_MIN_VRN_BY_CRITERION) != null)
                {
                    if (limitEl.Attribute(EL_MIN_VRN_BY_CRITERION)?.Value != string.Empty)
                    {
                        decimal pct;

                        // min-vrn-criterio fills MinimalVRNByListedProducts, not MinimalVRN.
                        if (!decimal.TryParse(limitEl.Attribute(EL_MIN_VRN_BY_CRITERION)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out pct))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} Minimal VRN by criterion products'{limitEl.Attribute(EL_MIN_VRN_BY_CRITERION).Value}'");

                            continue;
                        }

                        item.MinimalVRNByListedProducts = pct;
                    }
                }

                // The conditional group and brand settings are optional. Their Guids follow the
                // product group rule, with Guid.Empty becoming null, and their minimum piece
                // counts follow the pieces-from rule.
                if (limitEl.Attribute(EL_CONDITIONAL_PRODGROUP) != null && limitEl.Attribute(EL_CONDITIONAL_PRODGROUP).Value != string.Empty)
                {
                    att = limitEl.Attribute(EL_CONDITIONAL_PRODGROUP);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid ConditionalProductGroup specified '{att.Value}'");

                            continue;
                        }

                        item.ConditionalProductGroupId = val != Guid.Empty ? val : null;
                    }
                }

                // The conditional product group minimum is parsed even when no conditional group
                // was given, because the two attributes are read independently.
                if (limitEl.Attribute(EL_CONDITIONAL_PRODGROUP_MINPCS) != null && limitEl.Attribute(EL_CONDITIONAL_PRODGROUP_MINPCS).Value != string.Empty)
                {
                    int pc;

                    if (!int.TryParse(limitEl.Attribute(EL_CONDITIONAL_PRODGROUP_MINPCS).Value, out pc))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid ConditionalProductGroup Minimal Amount of products '{limitEl.Attribute(EL_CONDITIONAL_PRODGROUP_MINPCS).Value}'");

                        continue;
                    }

                    item.ConditionalProductGroupMinPieces = pc;
                }

                if (limitEl.Attribute(EL_CONDITIONAL_BRAND) != null && limitEl.Attribute(EL_CONDITIONAL_BRAND) != null)
                {
                    att = limitEl.Attribute(EL_CONDITIONAL_BRAND);

                    if (!string.IsNullOrEmpty(att.Value))
                    {
                        if (!Guid.TryParse(att.Value, out val))
                        {
                            Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid ConditionalBrand specified '{att.Value}'");

                            continue;
                        }

                        item.ConditionalBrandId = val != Guid.Empty ? val : null;
                    }
                }

                // The same integer rule applies to the conditional brand minimum.
                if (limitEl.Attribute(EL_CONDITIONAL_BRAND_MINPCS) != null && limitEl.Attribute(EL_CONDITIONAL_BRAND_MINPCS).Value != string.Empty)
                {
                    int pc;

                    if (!int.TryParse(limitEl.Attribute(EL_CONDITIONAL_BRAND_MINPCS).Value, out pc))
                    {
                        Log.Error($"ProductDiscountLimit {itemIx.ToString()} has invalid ConditionalBrand Minimal Amount of products '{limitEl.Attribute(EL_CONDITIONAL_BRAND_MINPCS).Value}'");

                        continue;
                    }

                    item.ConditionalBrandMinPieces = pc;
                }

                // Only limits that reach this point are added, and each continue above leaves its
                // item unused.
                settings.Limits.Add(item);

                itemIx++;
            }

            // The settings are returned even when every limit was dropped, and then Limits is an
            // empty list.
            return settings;
        }
    }
}
