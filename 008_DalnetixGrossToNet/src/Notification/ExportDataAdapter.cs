/*
 * Builds the token-to-value dictionary that fills a notification template, either for one G2N
 * discount or for a batch of discounts changed by a bulk action. PrepareData calls
 * BuildDictionaryForReplacements and stores the result in OutputData and on DataContext.
 * GetXmlData then turns that same OutputData into XML, so PrepareData has to run first. One
 * discount yields header tokens plus row lists of distributor institutions and products. A list
 * yields a bulk action label and one row per discount, institution code and item combination that
 * passes the validity filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.Dto;
using Welvolor.Notification;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.GrossToNet.Notification
{
    /// <summary>
    /// Template data adapter whose input comes from the inherited _data object, read either as a
    /// single G2NDiscountDto or as a list of them.
    /// </summary>
    public class ExportDataAdapter : BaseDalnetixDataAdapter
    {
        /// <summary>
        /// Format string used for every date written into the dictionary; the print time appends "
        /// hh:mm" to it.
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        /// Supplies the current user whose name is written as [DATA_CURRENT_USER], so it must be
        /// set before a single discount is processed.
        /// </summary>
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Queried only for discount types whose key starts with "0" or "ACC0", to add the
        /// FinBonusProVyhodnoceni table.
        /// </summary>
        public IGrossToNetResultDao GrossToNetResultDao { get; set; }
        /// <summary>
        /// Used only when the discount has a ParentDiscount, to load the parent's distributor
        /// institutions instead of its own.
        /// </summary>
        public IG2NService G2NService { get; set; }

        /// <summary>
        /// Null when _data.Dto is missing or is not a G2NDiscountDto, because of the `as` cast.
        /// </summary>
        public virtual G2NDiscountDto G2NDiscount
        {
            get { return _data.Dto as G2NDiscountDto; }
        }
        /// <summary>
        /// A new list is built on each read; when _data.DtoList is null the result is empty, and
        /// elements that are not G2NDiscountDto become null entries.
        /// </summary>
        public virtual List<G2NDiscountDto> G2NDiscountList
        {
            get
            {
                var list = new List<G2NDiscountDto>();
                if (_data.DtoList is not null)
                    list.AddRange(_data.DtoList.Select(x => x as G2NDiscountDto).ToList());
                return list;
            }
        }

        /// <summary>
        /// Null until PrepareData runs; GetXmlData reads it as is.
        /// </summary>
        public Dictionary<string, object> OutputData { get; private set; }

        public override void PrepareData()
        {
            // The result is stored on DataContext and on the OutputData property that GetXmlData
            // reads.
            OutputData = BuildDictionaryForReplacements();
            DataContext.OutputData = OutputData;
        }

        /// <summary>
        /// Serialises whatever PrepareData last stored, so calling it before PrepareData passes a
        /// null OutputData to ToXml.
        /// </summary>
        public override System.Xml.XPath.IXPathNavigable GetXmlData()
        {
            return ToXml(OutputData);
        }

        /// <summary>
        /// Header tokens are keys in square brackets mapped to scalar values, while the keys
        /// DistributorInstitutions, Products and BulkActivity each map to a list of row
        /// dictionaries that carry their own bracketed tokens. The single-discount part and the
        /// list part run one after the other, each guarded by its own check.
        /// </summary>
        public Dictionary<string, object> BuildDictionaryForReplacements()
        {
            var dict = new Dictionary<string, object>();

            // Gives back only the three row-list keys, each holding an empty list, with no header
            // tokens.
            if (G2NDiscount == null && G2NDiscountList is null)
            {
                var disInstList = new List<Dictionary<string, object>>();
                dict.Add("DistributorInstitutions", disInstList);

                var productList = new List<Dictionary<string, object>>();
                dict.Add("Products", productList);

                var bulkActList = new List<Dictionary<string, object>>();
                dict.Add("BulkActivity", bulkActList);

                return dict;
            }

            //Replacemnets dictionary
            int i = 1;
            // Single-discount mode: header tokens first, then institution rows, product rows and,
            // for some type keys, an extra result table.
            if (G2NDiscount != null)
            {
                dict.Add("[DATA_CURRENT_USER]", SecurityService.CurrentUser.Name);
                // In .NET "hh" is the 12-hour clock with no AM/PM marker, so a print at 15:30
                // shows 03:30.
                dict.Add("[DATA_PRINT_DATETIME]", DateTime.Now.ToString(DateFormat + " hh:mm"));
                dict.Add("[DATA_PRINT_ONLYDATE]", DateTime.Today.ToString(DateFormat));

                dict.Add("[DATA_G2N_NUMBER]", G2NDiscount.Number);
                dict.Add("[DATA_G2N_NAME]", G2NDiscount.Name);
                dict.Add("[DATA_G2N_TYPE_NAME]", G2NDiscount.Type.Name);
                dict.Add("[DATA_G2N_TYPE_KEY]", G2NDiscount.Type.Key);
                dict.Add("[DATA_G2N_STATE_NAME]", G2NDiscount.State.Name);
                dict.Add("[DATA_G2N_STATE_KEY]", G2NDiscount.State.Key);
                dict.Add("[DATA_G2N_DATE]", G2NDiscount.Date.ToString(DateFormat));
                dict.Add("[DATA_G2N_VALIDFROM]", G2NDiscount.ValidFrom == null ? null : G2NDiscount.ValidFrom.Value.ToString(DateFormat));
                dict.Add("[DATA_G2N_VALIDTO]", G2NDiscount.ValidTo == null ? null : G2NDiscount.ValidTo.Value.ToString(DateFormat));
                // Concatenating a null with a string yields the other part only, so a discount
                // with ValidFrom set and no ValidTo renders as "<from> - ".
                dict.Add("[DATA_G2N_VALIDFROM_VALIDTO]", (G2NDiscount.ValidFrom == null ? null : G2NDiscount.ValidFrom.Value.ToString(DateFormat)) + " - " + (G2NDiscount.ValidTo == null ? null : G2NDiscount.ValidTo.Value.ToString(DateFormat)));
                dict.Add("[DATA_G2N_FREQUENCY_NAME]", G2NDiscount.Frequency?.Name);
                dict.Add("[DATA_G2N_FREQUENCY_KEY]", G2NDiscount.Frequency?.Key);
                dict.Add("[DATA_G2N_OWNER_NAME]", G2NDiscount.Owner?.Name);
                dict.Add("[DATA_G2N_OWNER_EMAIL]", G2NDiscount.Owner?.Email);
                dict.Add("[DATA_G2N_OWNER_PHONE]", G2NDiscount.Owner?.Phone);
                dict.Add("[DATA_G2N_OWNER_PERSONALNO]", G2NDiscount.Owner?.PersonalNo);
                dict.Add("[DATA_G2N_OWNER_LOGIN]", G2NDiscount.Owner?.Login);
                dict.Add("[DATA_G2N_APPLIENCEDATE]", G2NDiscount.ApplianceDate.ToString(DateFormat));
                dict.Add("[DATA_G2N_DISTRIBUTORNUMBER]", G2NDiscount.DistributorNumber);
                dict.Add("[DATA_G2N_NOTE]", G2NDiscount.Note);

                var disInstList = new List<Dictionary<string, object>>();
                dict.Add("DistributorInstitutions", disInstList);

                // Rows are sorted by DistributorId so the template lists them grouped by
                // distributor.
                var distInstList = G2NDiscount.DistributorInstitutions.OrderBy(x => x.DistributorId).ToList();
                // When a parent discount is set, its institutions replace this discount's own, and
                // they are sorted the same way.
                if (G2NDiscount.ParentDiscount != null)
                    distInstList = this.G2NService.GetDetail(G2NDiscount.ParentDiscount.Value, false, true, false).DistributorInstitutions.OrderBy(x => x.DistributorId).ToList();
                foreach (var d in distInstList)
                {
                    var dict2 = new Dictionary<string, object>();

                    // A row without DistributorId gets empty distributor name and key instead of a
                    // lookup in Distributors.ET.
                    dict2.Add(string.Format("[DISTRIBUTOR_NAME]", i), d.DistributorId.HasValue ? Distributors.ET[d.DistributorId.Value].Name : "");
                    dict2.Add(string.Format("[DISTRIBUTOR_KEY]", i), d.DistributorId.HasValue ? Distributors.ET[d.DistributorId.Value].Key : "");
                    // Institution data prefers CodeDto.Institution, then falls back to
                    // d.Institution, and is empty when neither is set; the address tokens below
                    // follow the same order.
                    dict2.Add(string.Format("[INST_NAME]", i), d.CodeDto != null && d.CodeDto.Institution != null ? d.CodeDto.Institution.Name : d.Institution != null ? d.Institution.Name : "");
                    dict2.Add(string.Format("[INST_ADDRESS_STREET]", i), d.CodeDto != null && d.CodeDto.Institution != null && d.CodeDto.Institution.Address != null ? d.CodeDto.Institution.Address.Line1 : d.Institution != null ? d.Institution.Address.Line1 : "");
                    dict2.Add(string.Format("[INST_ADDRESS_CITY]", i), d.CodeDto != null && d.CodeDto.Institution != null && d.CodeDto.Institution.Address != null ? d.CodeDto.Institution.Address.City : d.Institution != null ? d.Institution.Address.City : "");
                    dict2.Add(string.Format("[INST_ADDRESS_PARISH]", i), d.CodeDto != null && d.CodeDto.Institution != null && d.CodeDto.Institution.Address != null ? d.CodeDto.Institution.Address.Parish : d.Institution != null ? d.Institution.Address.Parish : "");
                    dict2.Add(string.Format("[INST_IDNO1]", i), d.CodeDto != null && d.CodeDto.Institution != null ? d.CodeDto.Institution.Idno1 : d.Institution != null ? d.Institution.Idno1 : "");
                    dict2.Add(string.Format("[INST_IDNO2]", i), d.CodeDto != null && d.CodeDto.Institution != null ? d.CodeDto.Institution.Idno2 : d.Institution != null ? d.Institution.Idno2 : "");

                    dict2.Add(string.Format("[DISTR_INST_CODE]", i), d.DistributorInstitutionCode);
                    dict2.Add(string.Format("[PROFILE_VALUE]", i), d.DynFieldValue);
                    dict2.Add(string.Format("[DISTR_INST_VALIDFROM]", i), d.ValidFrom == null ? null : d.ValidFrom.Value.ToString(DateFormat));
                    dict2.Add(string.Format("[DISTR_INST_VALIDTO]", i), d.ValidTo == null ? null : d.ValidTo.Value.ToString(DateFormat));

                    i++;
                    disInstList.Add(dict2);
                }
                i = 1;

                var productList = new List<Dictionary<string, object>>();
                dict.Add("Products", productList);

                // Only items with at least one positive value among LoweredPrice, FinancialBonus,
                // Amount and EstimatedAmount become product rows.
                foreach (var item in G2NDiscount.Items.Where(x => x.LoweredPrice > 0 || x.FinancialBonus > 0 || x.Amount > 0 || x.EstimatedAmount > 0))
                {
                    // For the type keys ACCB_TENDER, ACCD_TENDER* and ACCDNSHROMAD_VYHOD, items
                    // not flagged IsTenderApplicable are left out of the product rows.
                    if (!item.IsTenderApplicable &&
                        (G2NDiscount.Type.Key.Equals("ACCB_TENDER") ||
                        G2NDiscount.Type.Key.StartsWith("ACCD_TENDER") ||
                        G2NDiscount.Type.Key.Equals("ACCDNSHROMAD_VYHOD")))
                        continue;

                    var itemdict = new Dictionary<string, object>();

                    itemdict.Add(string.Format("[DISTRIBUTOR_NAME]", i), item.DistributorId.HasValue ? Distributors.ET[item.DistributorId.Value].Name : "");
                    itemdict.Add(string.Format("[DISTRIBUTOR_KEY]", i), item.DistributorId.HasValue ? Distributors.ET[item.DistributorId.Value].Key : "");

                    itemdict.Add(string.Format("[DISTR_INST_CODE]", i), item.DistributorInstitutionCode);
                    itemdict.Add(string.Format("[PRODUCT_NAME]", i), item.Product != null ? item.Product.Name : "");
                    itemdict.Add(string.Format("[PRODUCT_SUKL]", i), item.Product != null ? item.Product.Sukl : "");
                    itemdict.Add(string.Format("[PRODUCT_EAN]", i), item.Product != null ? item.Product.Ean : "");
                    itemdict.Add(string.Format("[PRODUCT_BRAND_NAME]", i), item.Product != null && item.Product.Brand != null ? item.Product.Brand.Name : "");
                    itemdict.Add(string.Format("[PRODUCT_BRAND_KEY]", i), item.Product != null && item.Product.Brand != null ? item.Product.Brand.Key : "");
                    itemdict.Add(string.Format("[PRODUCT_SAP]", i), item.Product != null ? item.Product.Sap : "");
                    itemdict.Add(string.Format("[AMOUNT]", i), item.Amount);
                    itemdict.Add(string.Format("[LOWEREDPRICE]", i), item.LoweredPrice);
                    itemdict.Add(string.Format("[FINBONUS]", i), item.FinancialBonus);
                    itemdict.Add(string.Format("[ESTIMATED_AMOUNT]", i), item.EstimatedAmount);
                    itemdict.Add(string.Format("[NOTE]", i), item.Note);

                    itemdict.Add(string.Format("[PRICE]", i), item.CenaVyrobce);
                    itemdict.Add(string.Format("[BONUS_ABSOLUT]", i), item.BonusAbsolut);
                    itemdict.Add(string.Format("[COST_PRICE]", i), item.CostPrice);
                    itemdict.Add(string.Format("[MTP_PRICE]", i), item.MtpPrice);
                    itemdict.Add(string.Format("[SD_G2N]", i), item.SalesData_G2N);
                    // Carries the same code as [DISTR_INST_CODE] and the same name as
                    // [DISTRIBUTOR_NAME], under other token names.
                    itemdict.Add(string.Format("[G2N_ITEM_DISTINST]", i), item.DistributorInstitutionCode);
                    itemdict.Add(string.Format("[G2N_ITEM_DISTR_NAME]", i), item.DistributorId.HasValue ? Distributors.ET[item.DistributorId.Value].Name : "");
                    itemdict.Add(string.Format("[G2N_SELTEVAN_LOWPRI]", i), item.ExistujiciSnizenaCena);
                    // Lowered price reduced by FinancialBonus taken as a percent: with decimal
                    // values, 200 and 10 give 200 × (1 − 0.1) = 180.
                    itemdict.Add(string.Format("[LOWPRI_FINBON]", i), item.LoweredPrice * (1 - (item.FinancialBonus / 100)));
                    itemdict.Add(string.Format("[CONDITION_TYPE]", i), G2NDiscount.Type != null ? G2NDiscount.Type.Name : "");
                    itemdict.Add(string.Format("[G2N_ITEM_VALIDFROM]", i), item.ValidFrom == null ? null : item.ValidFrom.Value.ToString(DateFormat));
                    itemdict.Add(string.Format("[G2N_ITEM_VALIDTO]", i), item.ValidTo == null ? null : item.ValidTo.Value.ToString(DateFormat));
                    itemdict.Add(string.Format("[AUCTION_PRICE]", i), item.AuctionPrice);
                    // Scales the margin by 100, so a stored 0.15 appears as 15.
                    itemdict.Add(string.Format("[AUCTION_PRICE_MARGIN]", i), item.AuctionPriceMargin * 100);

                    i++;
                    productList.Add(itemdict);
                }

                // Only type keys starting with "0" or "ACC0" trigger the DAO query, which is
                // restricted to the "D_FIN_BONUS" source.
                if (G2NDiscount.Type.Key.StartsWith("0") || G2NDiscount.Type.Key.StartsWith("ACC0"))
                {
                    var ds = GrossToNetResultDao.GetG2NSourceData_ObecneVyhodnoceni(G2NDiscount, new List<string>() { "D_FIN_BONUS" }, null);
                    // Only the first table is added, and nothing is added when the DAO returns no
                    // DataSet or no tables.
                    if (ds is not null && ds.Tables is not null && ds.Tables.Count > 0)
                    {
                        dict.Add("FinBonusProVyhodnoceni", ds.Tables[0]);
                    }
                }
            }

            // Bulk mode: the three row-list keys are added and rows go into BulkActivity only,
            // while DistributorInstitutions and Products stay empty.
            if (G2NDiscountList.Any())
            {
                var disInstList = new List<Dictionary<string, object>>();
                dict.Add("DistributorInstitutions", disInstList);

                var productList = new List<Dictionary<string, object>>();
                dict.Add("Products", productList);

                var bulkActList = new List<Dictionary<string, object>>();
                dict.Add("BulkActivity", bulkActList);

                // The label comes from the first discount's Action only, as a fixed text per
                // action, with the default text for any action not listed.
                switch (G2NDiscountList.First().Action)
                {
                    case BulkAction.ProductDiscountChange:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Změna FB%");
                        break;

                    case BulkAction.ProductValidityChange:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Změna platnosti produktu");
                        break;

                    case BulkAction.DICValidityChange:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Změna platnosti kódu instituce");
                        break;

                    case BulkAction.NewZC:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Přidání nového kódu instituce");
                        break;
                    case BulkAction.ConditionValidityChange:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Změna platnosti");
                        break;
                    case BulkAction.NewOrEditProduct:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Změna/přidání produktu");
                        break;
                    default:
                        dict.Add(string.Format("[BULK_ACTIVITY_ACTION]"), "Denní přehled změn");
                        break;
                }
                i = 1;
                // One row per combination of discount, institution code and item, so a discount
                // with 2 codes and 3 items gives up to 6 rows before the filters below drop some.
                foreach (var bulk in G2NDiscountList)
                {
                    foreach (var disInst in bulk.DistributorInstitutions)
                    {
                        // The skip rules depend on the discount's Action; for other actions every
                        // combination is kept.
                        foreach (var item in bulk.Items)
                        {
                            //Po prodlouženi musi byt zahrnut i prodlouzeny produkt
                            if (bulk.Action == BulkAction.ProductValidityChange && disInst.ValidTo < item.ValidTo)
                                continue;

                            //Po uneseni
                            if (bulk.Action == BulkAction.DICValidityChange && item.ValidTo < disInst.ValidTo)
                                continue;

                            //Nova hlavicka ale neni produkt ani kod instituce
                            if (bulk.Action == BulkAction.ConditionValidityChange)
                            {
                                // Comparing nullable DateTime values with < is false when either
                                // side is null, so a missing ValidTo never causes a skip here or
                                // in the checks above.
                                if (item.ValidTo < bulk.ValidTo)
                                    continue;

                                if (disInst.ValidTo < bulk.ValidTo)
                                    continue;
                            }

                            // Replaces the item's Product with the entry from Products.ET for the
                            // same Id, so item.Product must be non-null and the change stays on
                            // the item object in the list.
                            item.Product = Products.ET[item.Product.Id];

                            var itemdict = new Dictionary<string, object>();

                            // Bulk rows take distributor and institution from the institution
                            // code, not from the item.
                            itemdict.Add(string.Format("[DISTRIBUTOR_NAME]", i), disInst.DistributorId.HasValue ? Distributors.ET[disInst.DistributorId.Value].Name : "");

                            // Unlike single mode, there is no fallback to disInst.Institution;
                            // without CodeDto.Institution the name and address are empty.
                            itemdict.Add(string.Format("[INST_NAME]", i), disInst.CodeDto != null && disInst.CodeDto.Institution != null ? disInst.CodeDto.Institution.Name : "");
                            itemdict.Add(string.Format("[INST_ADDRESS_STREET]", i), disInst.CodeDto != null && disInst.CodeDto.Institution != null && disInst.CodeDto.Institution.Address != null ? disInst.CodeDto.Institution.Address.Line1 : "");
                            itemdict.Add(string.Format("[INST_ADDRESS_CITY]", i), disInst.CodeDto != null && disInst.CodeDto.Institution != null && disInst.CodeDto.Institution.Address != null ? disInst.CodeDto.Institution.Address.City : "");

                            itemdict.Add(string.Format("[DISTR_INST_CODE]", i), disInst.DistributorInstitutionCode);
                            itemdict.Add(string.Format("[PROFILE_VALUE]", i), disInst.DynFieldValue);
                            itemdict.Add(string.Format("[PRODUCT_NAME]", i), item.Product != null ? item.Product.Name : "");
                            itemdict.Add(string.Format("[PRODUCT_SUKL]", i), item.Product != null ? item.Product.Sukl : "");
                            itemdict.Add(string.Format("[LOWEREDPRICE]", i), item.LoweredPrice);
                            itemdict.Add(string.Format("[FINBONUS]", i), item.FinancialBonus);
                            itemdict.Add(string.Format("[PRICE]", i), item.CenaVyrobce);
                            itemdict.Add(string.Format("[G2N_ITEM_VALIDFROM]", i), item.ValidFrom == null ? null : item.ValidFrom.Value.ToString(DateFormat));
                            itemdict.Add(string.Format("[G2N_ITEM_VALIDTO]", i), item.ValidTo == null ? null : item.ValidTo.Value.ToString(DateFormat));
                            itemdict.Add(string.Format("[DISTR_INST_VALIDFROM]", i), disInst.ValidFrom == null ? null : disInst.ValidFrom.Value.ToString(DateFormat));
                            itemdict.Add(string.Format("[DISTR_INST_VALIDTO]", i), disInst.ValidTo == null ? null : disInst.ValidTo.Value.ToString(DateFormat));
                            itemdict.Add(string.Format("[CONDITION_TYPE]", i), bulk.Type != null ? bulk.Type.Name : "");

                            // [VALIDFROM] is the latest start among discount, code and item,
                            // ignoring nulls: starts on day 1, day 10 and none give day 10.
                            var dateTimeFrom = new List<DateTime?>();
                            dateTimeFrom.Add(bulk.ValidFrom);
                            dateTimeFrom.Add(disInst.ValidFrom);
                            dateTimeFrom.Add(item.ValidFrom);
                            // If all three starts are null, Max returns null and .Value throws, so
                            // at least one must be set.
                            itemdict.Add(string.Format("[VALIDFROM]", i), dateTimeFrom.Max(x => x).Value.ToString(DateFormat));

                            // [VALIDTO] is the earliest end among the three, ignoring nulls: ends
                            // on day 30, day 20 and none give day 20, and all null makes .Value
                            // throw.
                            var dateTimeTo = new List<DateTime?>();
                            dateTimeTo.Add(bulk.ValidTo);
                            dateTimeTo.Add(disInst.ValidTo);
                            dateTimeTo.Add(item.ValidTo);
                            itemdict.Add(string.Format("[VALIDTO]", i), dateTimeTo.Min(x => x).Value.ToString(DateFormat));

                            i++;
                            bulkActList.Add(itemdict);
                        }
                    }
                }
            }

            return dict;
        }
    }
}
