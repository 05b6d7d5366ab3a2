/*
 * Stores and reads gross-to-net (G2N) discount results. It bulk-writes computed rows to
 * T0690_GROSSTONET, sums stored discounts, and runs native SQL batches that join sales data with
 * G2N rows. Some batches fill a discount DTO in place, and others return raw DataSets for
 * evaluation and statistics. Every method works through the session from DoGetSession, so the
 * queries share its connection and the bulk copy joins its active transaction. The populate
 * methods read result sets by position, so the order of SELECT statements in each batch must match
 * the Tables[n] indexes the C# code reads.
 */
#nullable disable warnings
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Product.Service.Contract.Dto;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.SqlCommand;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate.Criterion;
using NHibernate.Transform;
using Products = Dalnetix.Product.Service.Contract.ET.Products;

namespace Dalnetix.GrossToNet.Dao
{
    public class GrossToNetResultDao : HibernateDao<GrossToNetResult>, IGrossToNetResultDao
    {
        /// <summary>
        /// Class-scoped logger, used for bulk copy progress and for errors before they are
        /// rethrown.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<GrossToNetResultDao>();

        public void BulkInsert(DateTime since, IEnumerable<GrossToNetResult> results)
        {
            var session = DoGetSession();
            // The cast requires the NHibernate session to run on a SqlConnection, because
            // SqlBulkCopy only accepts that type; any other connection type throws
            // InvalidCastException here.
            var connection = (SqlConnection)session.Connection;
            // SqlBulkCopy needs an open connection. It is opened only when closed and is not
            // closed afterwards, so the session keeps owning it.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            using (var command = new SqlCommand())
            {
                // The empty SqlCommand only carries the transaction. Enlist sets
                // command.Transaction to the SqlTransaction behind the active NHibernate
                // transaction, and that value is handed to SqlBulkCopy so the copy commits or
                // rolls back with the session. Without an active transaction, command.Transaction
                // stays null and the copy is not tied to a session transaction.
                if (session.Transaction?.IsActive ?? false)
                {
                    session.Transaction.Enlist(command);
                }
                try
                {
                    using (var reader = new GrossToNetDataReader(results))
                    using (var bulkCopier = new SqlBulkCopy(connection, SqlBulkCopyOptions.TableLock, command.Transaction))
                    {
                        bulkCopier.DestinationTableName = "dbo.T0690_GROSSTONET";
                        // A timeout of 0 means the copy may run without a time limit, however many
                        // results are written.
                        bulkCopier.BulkCopyTimeout = 0;
                        // SqlRowsCopied fires after each full block of 1000 rows. For 2500
                        // results, it logs at 1000 and 2000, and the last 500 rows produce no log
                        // line.
                        bulkCopier.NotifyAfter = 1000;
                        bulkCopier.SqlRowsCopied += (sender, args) =>
                        {
                            Log.Information("Inserted {0} rows", args.RowsCopied);
                        };
                        // No ColumnMappings are set, so SqlBulkCopy maps columns by ordinal; the
                        // reader's column order must match the table's column order.
                        bulkCopier.WriteToServer(reader);
                    }
                }
                catch (Exception ex)
                {
                    // The full exception text, stack included, is logged, and "throw;" rethrows it
                    // with its original stack. The using blocks still dispose the reader, the
                    // copier and the command.
                    Log.Error(ex.ToString());
                    throw;
                }
            }
        }

        public decimal GetGrossToNet(Guid discountId)
        {
            // Uses a Criteria query rooted at GrossToNetResult. The next lines inner-join its
            // DiscountItem, alias that item's Discount association, and keep only results whose
            // discount has the given id.
            var c = DoGetSession().CreateCriteria<GrossToNetResult>();
            var subCrit = c.CreateSubCriteria<GrossToNetResult>(x => x.DiscountItem, JoinType.InnerJoin);
            subCrit.CreateAlias("Discount", "G2NDiscount");
            subCrit.Add(Restrictions.Eq("G2NDiscount.Id", discountId));
            // The projection sums the result's own Discount value, not the aliased association.
            // For results of 10 and 25.5 for the discount, the sum is 35.5.
            c.SetProjection(Projections.Sum("Discount"));
            var res = c.UniqueResult();
            // SUM over no matching rows comes back as null, so a discount without results yields 0
            // rather than an exception.
            if (res == null)
            {
                return 0L;
            }
            // The unboxing cast requires the summed property to be mapped as decimal; any other
            // CLR type throws InvalidCastException.
            return (decimal)res!;
        }

        /// <summary>
        /// Fills the discount DTO in place from one SQL batch of two or three result sets. Table 0
        /// holds aggregated sales, volume and G2N per product, or per product and price when
        /// breakDownByPriceChange is set; these rows are accumulated into discount.Items, adding
        /// cloned items where no existing one matches. Table 1 collects the evaluated discounts and
        /// marks the distributor institutions they were used for. Table 2 exists only with
        /// byDistributor and adds a per-distributor breakdown.
        /// </summary>
        public void PopulateG2NResultsAndSales(G2NDiscountDto discount, List<string> discountTypeKey, bool byDistributor = false, Guid? chainProfileId = null, bool breakDownByPriceChange = false)
        {

            // Without items or distributor institutions nothing is queried and no DTO field
            // changes, not even EvaluatedDiscounts.
            if (discount.Items == null || !discount.Items.Any()
                || discount.DistributorInstitutions == null || !discount.DistributorInstitutions.Any()
            )
            {
                return;
            }

            // Placeholders: {0} and {1} are the date bounds, {2} the quoted product ids, {3} the
            // distributor/institution condition, {4} the type-key parameter names, and {5} "LEFT"
            // or empty. LEFT keeps sales without G2N rows, whose Discount then counts as 0 through
            // ISNULL. In price breakdown mode, table 0 also groups by the product price from
            // vw_T0606_PRODUCTPRICE for the fixed price type, with min/max validity. HAVING keeps
            // a row only if its sales or its G2N sum is positive. Table 1 lists distinct discounts
            // with institution code and top-level distributor (the parent when present).
            var query = @"select p.ID_0600, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume, sum(ISNULL(g2n.DISCOUNT_0690,0)) as Discount" +
                (breakDownByPriceChange ? " , pp.PRICE_0606, min(pp.VALIDFROM_0606) as VALIDFROM_0606, max(pp.VALIDTO_0606) as VALIDTO_0606" : "") +
                @"
                from T5000_SALESDATA sd
                {5} join
                 ( select SUM(ISNULL(g2n.DISCOUNT_0690,0)) as DISCOUNT_0690, ID_5000_SALESDATA from
                    T0690_GROSSTONET g2n
                    join T0685_G2N_DISCOUNT_ITEM it ON it.ID_0685 = g2n.ID_0685_G2N_DISCOUNT_ITEM
                    join T0680_G2N_DISCOUNT disc ON disc.ID_0680 = it.ID_0680_G2N_DISCOUNT
                    join T0023_BEITYPE typ ON typ.ID_0023 = disc.ID_0023_TYPE
                    WHERE
                    typ.KEY_0023 in ({4})
					GROUP BY ID_5000_SALESDATA
                ) g2n ON sd.ID_5000 = ID_5000_SALESDATA
                join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT " +
                (breakDownByPriceChange ? @"JOIN vw_T0606_PRODUCTPRICE PP ON PP.ID_0600_PRODUCT = p.ID_0600
						AND PP.ID_0023_PRICETYPE = '3B6F8789-6BAE-44C2-8383-B8884C25F46E'
						AND DBO.FN_ISDATEVALIDINCLUSIVE(sd.DATE_5000, PP.VALIDFROM_0606, PP.VALIDTO_0606) = 1" : "") + @"
                join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                left join vw_T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION
                where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                and p.ID_0600 in ({2})
	                and ({3})
                group by p.ID_0600 " +
                (breakDownByPriceChange ? @", pp.PRICE_0606
                HAVING sum(sd.COUNT_5000) > 0 OR sum(ISNULL(g2n.DISCOUNT_0690,0)) > 0
				ORDER BY ID_0600, PRICE_0606" : "") + @"
                select
                    distinct NAME_0680, ID_0680, sd.INFO1_5000, ISNULL(parentd.ID_5010, d.ID_5010) as ID_5010
                from T5000_SALESDATA sd
                join T0690_GROSSTONET g2n ON sd.ID_5000 = ID_5000_SALESDATA
                join T0685_G2N_DISCOUNT_ITEM it ON it.ID_0685 = g2n.ID_0685_G2N_DISCOUNT_ITEM
                join T0680_G2N_DISCOUNT disc ON disc.ID_0680 = it.ID_0680_G2N_DISCOUNT
                join T0023_BEITYPE typ ON typ.ID_0023 = disc.ID_0023_TYPE
                join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                left join vw_T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION
                WHERE
                    typ.KEY_0023 in ({4})
                    and sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                and p.ID_0600 in ({2})
	                and ({3})
            ";

            // Appends table 2, which has the same totals as table 0 but grouped by product and
            // top-level distributor. Placeholders {6} and {7} add that key to GROUP BY and SELECT;
            // they are passed as empty strings otherwise and do not appear in the text.
            if (byDistributor)
            {
                query += @"
                select p.ID_0600, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume, sum(ISNULL(g2n.DISCOUNT_0690,0)) as Discount {7}
                from T5000_SALESDATA sd
                {5} join
                  ( select SUM(ISNULL(g2n.DISCOUNT_0690,0)) as DISCOUNT_0690, ID_5000_SALESDATA from
                    T0690_GROSSTONET g2n
                    join T0685_G2N_DISCOUNT_ITEM it ON it.ID_0685 = g2n.ID_0685_G2N_DISCOUNT_ITEM
                    join T0680_G2N_DISCOUNT disc ON disc.ID_0680 = it.ID_0680_G2N_DISCOUNT
                    join T0023_BEITYPE typ ON typ.ID_0023 = disc.ID_0023_TYPE
                    WHERE
                    typ.KEY_0023 in ({4})
					GROUP BY ID_5000_SALESDATA
                ) g2n ON sd.ID_5000 = ID_5000_SALESDATA
                join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                left join vw_T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION
                where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                and p.ID_0600 in ({2})
	                and ({3})
                group by p.ID_0600 {6}";
            }

            var db = DoGetSession();

            // Type keys travel as SqlParameters @typeKey0, @typeKey1 and so on, and {4} receives
            // only their names. For keys ["X", "Y"], the IN list becomes "@typeKey0,@typeKey1". A
            // null key is sent as an empty string.
            var typeKeyParameters = discountTypeKey.Select((key, index) => new SqlParameter($"@typeKey{index}", key ?? string.Empty)).ToList();

            // ValidFrom and ValidTo must both be set, or .Value throws InvalidOperationException.
            // Dates are inlined as yyyy-MM-dd, so any time of day on the bounds is dropped.
            var ds = QueryHelper.ExecuteNativeQuery(db, string.Format(
                query,
                discount.ValidFrom.Value.ToString("yyyy-MM-dd"),
                discount.ValidTo.Value.ToString("yyyy-MM-dd"),
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId),
                string.Join(",", typeKeyParameters.Select(p => p.ParameterName)),
                discount.LoadAllSales ? "LEFT" : "",
                byDistributor ? ", ISNULL(parentd.ID_5010, d.ID_5010)" : "",
                byDistributor ? ", ISNULL(parentd.ID_5010, d.ID_5010) as ID_5010  " : ""
            ), typeKeyParameters);

            // Totals are reset first because the loop below adds with +=. In price breakdown mode,
            // several rows for one product can accumulate into the same item.
            foreach (var item in discount.Items)
            {
                item.Sales = 0;
                item.SalesData_G2N = 0;
                item.Gross = 0;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {

                var productId = (Guid)row["ID_0600"];
                // The double cast unboxes Sales as int, so the SQL SUM of COUNT_5000 must come
                // back as int; a bigint or NULL value throws InvalidCastException.
                var sales = (decimal)(int)row["Sales"];
                var volume = Convert.ToDecimal(row["Volume"]);
                var discn = Convert.ToDecimal(row["Discount"]);
                // The validity columns exist only in price breakdown mode; otherwise both bounds
                // stay null. A DBNull value also gives null.
                DateTime? from = ds.Tables[0].Columns.Contains("VALIDFROM_0606")
                    ? (!row["VALIDFROM_0606"].GetType().Equals(typeof(DBNull)) ? ((DateTime?)row["VALIDFROM_0606"]).ToUtcDate() : null)
                    : null;
                DateTime? to = ds.Tables[0].Columns.Contains("VALIDTO_0606")
                    ? (!row["VALIDTO_0606"].GetType().Equals(typeof(DBNull)) ? ((DateTime?)row["VALIDTO_0606"]).ToUtcDate() : null)
                    : null;

                // A bound that reaches or passes the discount period is cleared, so null means the
                // price period is open at that edge. With a discount starting on the 1st, a price
                // valid from the previous month gives null, while a price valid from the 15th
                // keeps the 15th.
                if ((from ?? DateTime.MinValue) <= discount.ValidFrom) { from = null; }
                if ((to ?? DateTime.MaxValue) >= discount.ValidTo) { to = null; }

                // The query is deferred and re-evaluated each time it is used, so items added to
                // discount.Items by earlier rows are seen by later rows for the same product.
                var sItem = discount.Items.Where(i => i.Product.Id == productId);
                if(sItem != null && sItem.Count() > 0)
                {
                    // Average unit price, rounded to 2 places away from zero. For volume 1000 and
                    // sales 3, the price is 333.33; for zero sales it is 0.
                    var price = sales > 0 ? Math.Round(volume / sales, 2, MidpointRounding.AwayFromZero) : 0;
                    // An item matches on equal validity bounds or on a LoweredPrice that rounds to
                    // the same price, whichever item comes first in list order.
                    var item = sItem.FirstOrDefault(x => (x.ValidFrom == from && x.ValidTo == to) || Math.Round(x.LoweredPrice, 2, MidpointRounding.AwayFromZero) == price);
                    var needAdd = false;
                    if (item == null)
                    {
                        // With no match, the first item for the product is cloned with Id set to
                        // Guid.Empty and its totals and bounds zeroed, so the accumulation below
                        // starts from this row alone.
                        item = sItem.FirstOrDefault().Clone();
                        item.Id = Guid.Empty;
                        item.Sales = item.SalesData_G2N = item.Gross = 0;
                        item.ValidFrom = item.ValidTo = null;
                        needAdd = true;
                    }
                    if (item != null)
                    {
                        item.Sales += sales;
                        item.SalesData_G2N += discn;
                        item.Gross += volume;
                        // LoweredPrice is recomputed unrounded from the running totals. After rows
                        // with gross 1000/sales 10 and gross 500/sales 10, it is 1500/20 = 75.
                        item.LoweredPrice = item.Sales > 0 ? item.Gross / item.Sales : 0;
                        // Bounds widen across rows. A null bound on the item is replaced by the
                        // row's bound, and a set bound is replaced only by an earlier from or a
                        // later to. A row with a null from therefore never clears a from already
                        // set.
                        item.ValidFrom = item.ValidFrom == null || from < item.ValidFrom ? from : item.ValidFrom;
                        item.ValidTo = item.ValidTo == null || to > item.ValidTo ? to : item.ValidTo;
                    }

                    // The new item is added only after accumulating, and the deferred lookup above
                    // then finds it for later rows of the same product.
                    if (needAdd)
                    {
                        discount.Items.Add(item);
                    }
                }
            }

            // EvaluatedDiscounts is replaced on each call and maps discount id to name. The
            // ContainsKey check is needed because table 1 repeats a discount for every institution
            // and distributor it was used for.
            discount.EvaluatedDiscounts = new Dictionary<Guid, string>();

            foreach (DataRow row in ds.Tables[1].Rows)
            {
               if(!discount.EvaluatedDiscounts.ContainsKey((Guid)row["ID_0680"]))
                    discount.EvaluatedDiscounts.Add((Guid)row["ID_0680"], row["NAME_0680"].ToString());

                // Matches on the top-level distributor id and the institution code (INFO1_5000).
                // Rows without a matching institution only contribute to EvaluatedDiscounts.
                var distInstItem = discount.DistributorInstitutions.FirstOrDefault(x => x.DistributorId == (Guid)row["ID_5010"] && x.DistributorInstitutionCode == row["INFO1_5000"].ToString());
                if (distInstItem != null)
                {
                    distInstItem.UsedInFinBonus = true;
                }
            }

            // Table 2 is read only when byDistributor added its statement; otherwise Tables[2]
            // does not exist.
            if (byDistributor)
            {
                foreach (DataRow row in ds.Tables[2].Rows)
                {
                    var productId = (Guid)row["ID_0600"];
                    var distId = (Guid)row["ID_5010"];

                    // Sales is unboxed as int here and stored as an int in the sale DTO, unlike
                    // the decimal conversion used for table 0.
                    var sales = (int)row["Sales"];
                    var volume = Convert.ToDecimal(row["Volume"]);
                    var discn = Convert.ToDecimal(row["Discount"]);

                    // Per-distributor rows attach to the first item for the product only, even
                    // when price breakdown created several items for it.
                    var item = discount.Items.FirstOrDefault(i => i.Product.Id == productId);

                    if (item != null)
                    {
                        // The list is created when absent and appended to otherwise, so entries
                        // from an earlier call on the same DTO remain.
                        if(item.SalesByDistributor == null)
                        {
                            item.SalesByDistributor = new List<G2NDiscountItemSaleDto>();
                        }

                        item.SalesByDistributor.Add(new G2NDiscountItemSaleDto()
                        {
                            DistributorId = distId,
                            Sales = sales,
                            Volume = volume,
                            G2NDiscount = discn
                        });
                    }
                }
            }
        }

        /// <summary>
        /// This fills items per pharmacy and product from compensation reports (first result set)
        /// and from sales with G2N (second result set). It adds items for pairs not yet present. It
        /// returns early only for a missing or empty distributor institution list.
        /// </summary>
        public void PopulateG2NResultsByKompenzace(G2NDiscountDto discount)
        {
            if (discount.DistributorInstitutions == null || discount.DistributorInstitutions.Count == 0)
            {
                return;
            }

            // Table 0 sums Discount and Amount from parsed report lines, only for report files
            // with ProcessState 'Successfully', per pharmacy code, product and distributor. Report
            // distributors are matched to T5010 by key and products by ID_5000_PRODUCT. BETWEEN
            // includes both date bounds, and {2} lists the institutions' distributor ids.
            var queryKomp = @"
            select
                PharmacyCode,
                pr.ID_0600,
                SUM(Discount) as KOMP,
                SUM(Amount) as KOMP_AMOUNT,
                dis.ID_5010
            from
                ParsedDiscount d
                join ReportFile f on d.ReportFileId = f.ReportFileId
                join DistributorBranch b on f.DistributorBranchId = b.DistributorBranchId
                join Distributor di on b.DistributorId = di.DistributorId
                join vw_T5010_DISTRIBUTOR dis on dis.KEY_5010 = di.[Key]
                join vw_T0600_PRODUCT pr on pr.ID_5000_PRODUCT = d.DalnetixProductId
            where
                f.ProcessState = 'Successfully'
                AND DateOfSale between '{0}' and '{1}'
                AND ID_5010 in ({2})
            GROUP BY
                PharmacyCode,
                pr.ID_0600,
                dis.ID_5010
";

            // Table 1 sums sales, volume and G2N per institution code, product and top-level
            // distributor. The inner join keeps only sales carrying G2N rows of the two literal
            // type keys. {2} is used twice, so a sale matches whether its own distributor or its
            // parent is listed.
            var querySd = @"
			select
				SUM(sd.COUNT_5000) as SD_COUNT,
				SUM(sd.VOLUME_5000) as SD_VOLUME,
				SUM(g2n.DISCOUNT_0690) as GROSSTONET,
				sd.INFO1_5000,
                p.ID_0600,
                ISNULL(ID_5010_PARENT, ID_5010) as ID_5010
			from
				T5000_SALESDATA sd
                join
                (
					select SUM(DISCOUNT_0690) as DISCOUNT_0690, ID_5000_SALESDATA from
                    T0690_GROSSTONET g2n
                    join T0685_G2N_DISCOUNT_ITEM it ON it.ID_0685 = g2n.ID_0685_G2N_DISCOUNT_ITEM
                    join T0680_G2N_DISCOUNT disc ON disc.ID_0680 = it.ID_0680_G2N_DISCOUNT
                    join T0023_BEITYPE typ ON typ.ID_0023 = disc.ID_0023_TYPE
                    WHERE
                    typ.KEY_0023 in ('ACCB_TENDER','B_SNIZ_CENA')
					GROUP BY ID_5000_SALESDATA
                ) g2n ON sd.ID_5000 = ID_5000_SALESDATA
                join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
            where
                DATE_5000 between '{0}' and '{1}'
                AND (d.ID_5010 in ({2}) OR d.ID_5010_PARENT IN ({2}))
            GROUP BY
                sd.INFO1_5000,
                p.ID_0600,
                ISNULL(ID_5010_PARENT, ID_5010)
            ";


            var db = DoGetSession();

            // Both statements share the same placeholders and run as one batch, returning the
            // report totals as Tables[0] and the sales as Tables[1]. Duplicate distributor ids in
            // the IN list have no effect.
            var ds = QueryHelper.ExecuteNativeQuery(db, string.Format(
               queryKomp + querySd,
               discount.ValidFrom.Value.ToString("yyyy-MM-dd"),
               discount.ValidTo.Value.ToString("yyyy-MM-dd"),
               string.Join(",", discount.DistributorInstitutions.Select(i => $"'{i.DistributorId}'"))
           ));

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var productId = (Guid)row["ID_0600"];
                var distributorId = (Guid)row["ID_5010"];

                // KOMP_AMOUNT is unboxed as int, so SUM(Amount) must come back as int; any other
                // type or NULL throws InvalidCastException.
                var estAmount = (int)row["KOMP_AMOUNT"];
                var komp = Convert.ToDecimal(row["KOMP"]);
                var distInstCode = (string)row["PharmacyCode"];

                // Products are resolved from the in-memory Products.ET.Data list. A row whose
                // product is absent there is skipped and creates no item.
                var product = Products.ET.Data.FirstOrDefault(x => x.Id == productId);
                if (product == null)
                    continue;

                // Items are matched by institution code and product only. An existing item keeps
                // its DistributorId even when the row's distributor differs.
                var item = discount.Items.FirstOrDefault(x => x.DistributorInstitutionCode == distInstCode && x.Product.Id == productId);

                if (item == null)
                {
                    item = new G2NDiscountItemDto();
                    item.DistributorInstitutionCode = distInstCode;
                    item.DistributorId = distributorId;
                    item.Product = product;
                    discount.Items.Add(item);
                }

                // The value is assigned, not added. Two rows with the same pharmacy and product
                // but different distributors leave the later row's totals on the item.
                item.SalesData_G2N = komp;
                // BonusAbsolut is set only on items with an empty Id, such as those created above;
                // items with an Id keep their own bonus.
                if(item.Id.Equals(Guid.Empty))
                {
                    item.BonusAbsolut = komp;
                }
                item.EstimatedAmount = estAmount;

            }

            // Sales rows find items created by the report loop when code and product agree, so one
            // item can carry both report totals and sales totals.
            foreach (DataRow row in ds.Tables[1].Rows)
            {
                var productId = (Guid)row["ID_0600"];
                var distributorId = (Guid)row["ID_5010"];

                // SD_COUNT is unboxed as int, so SUM(COUNT_5000) must come back as int.
                var sdCount = (int)row["SD_COUNT"];
                var sdVolume = Convert.ToDecimal(row["SD_VOLUME"]);
                var grossToNet = Convert.ToDecimal(row["GROSSTONET"]);
                var distInstCode = (string)row["INFO1_5000"];

                var product = Products.ET.Data.FirstOrDefault(x => x.Id == productId);
                if (product == null)
                    continue;

                // Matching uses the same rule as the report loop, so rows for the same pharmacy
                // and product overwrite each other's values, with the later row winning.
                var item = discount.Items.FirstOrDefault(x => x.DistributorInstitutionCode == distInstCode && x.Product.Id == productId);

                if (item == null)
                {
                    item = new G2NDiscountItemDto();
                    item.DistributorInstitutionCode = distInstCode;
                    item.DistributorId = distributorId;
                    item.Product = product;
                    discount.Items.Add(item);
                }

                item.ExistujiciSnizenaCena = grossToNet;
                item.Sales = sdCount;
                item.Gross = sdVolume;
            }
        }

        /// <summary>
        /// Returns the raw DataSet of one table per top-level distributor name, institution code,
        /// institution print name and product. It uses the same placeholders {0} to {5} as
        /// PopulateG2NResultsAndSales and leaves the DTO unchanged.
        /// </summary>
        public DataSet GetG2NSourceData_ObecneVyhodnoceni(G2NDiscountDto discount, List<string> discountTypeKey, Guid? chainProfileId = null)
        {
            if (discount.Items == null || !discount.Items.Any())
            {
                // With no items, the method returns null rather than an empty DataSet, so callers
                // must check for null.
                return null;
            }

            // As in the other queries, the G2N subquery sums G2N per sales row before the join, so
            // a sales row with several G2N rows still counts its count and volume once. The
            // inner join to T0012_INSTITUTION drops sales without a matching institution.
            var query = @"select
                          ISNULL(parentd.NAME_5010, d.NAME_5010)
                        , sd.INFO1_5000
                        , inst.PRINTNAME_0012
                        , p.SUKL_0600
                        , p.NAME_0600
                        , CASE WHEN sum(sd.COUNT_5000) <> 0 THEN sum(sd.VOLUME_5000)/sum(sd.COUNT_5000) ELSE 0 END as Price --jednotkova cena
                        , CASE WHEN sum(sd.COUNT_5000) <> 0 THEN (sum(sd.VOLUME_5000) + sum(ISNULL(g2n.DISCOUNT_0690,0)))/sum(sd.COUNT_5000)  ELSE 0 END as Bonus_Price--jednotkova bonusova cena
                        , sum(sd.COUNT_5000) as Sales
                        , sum(sd.VOLUME_5000) as Volume
                        , sum(sd.VOLUME_5000) + sum(ISNULL(g2n.DISCOUNT_0690,0)) as Discount
                        , -sum(ISNULL(g2n.DISCOUNT_0690,0)) as Bonus
                from T5000_SALESDATA sd
                {5} join
                ( select SUM(ISNULL(g2n.DISCOUNT_0690,0)) as DISCOUNT_0690, ID_5000_SALESDATA from
                    T0690_GROSSTONET g2n
                    join T0685_G2N_DISCOUNT_ITEM it ON it.ID_0685 = g2n.ID_0685_G2N_DISCOUNT_ITEM
                    join T0680_G2N_DISCOUNT disc ON disc.ID_0680 = it.ID_0680_G2N_DISCOUNT
                    join T0023_BEITYPE typ ON typ.ID_0023 = disc.ID_0023_TYPE
                    WHERE
                    typ.KEY_0023 in ({4})
					GROUP BY ID_5000_SALESDATA
                ) g2n ON sd.ID_5000 = ID_5000_SALESDATA
                join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                join T0012_INSTITUTION inst on inst.VDL_0012 = sd.VDL_0012_INSTITUTION
                where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                and p.ID_0600 in ({2})
	                and ({3})
                group by
                    ISNULL(parentd.NAME_5010, d.NAME_5010),
    				sd.INFO1_5000,
    				inst.PRINTNAME_0012,
    				p.SUKL_0600,
    				p.NAME_0600
            ";

            var db = DoGetSession();

            // Type keys are bound as @typeKeyN parameters, the same way as in
            // PopulateG2NResultsAndSales.
            var typeKeyParameters = discountTypeKey.Select((key, index) => new SqlParameter($"@typeKey{index}", key ?? string.Empty)).ToList();

            // For a group with volume 1000, count 10 and a G2N sum of -150, the query yields Price
            // 100, Bonus_Price 85, Discount 850 and Bonus 150. A group with zero count gets 0 for
            // both per-unit prices instead of a division error.
            var ds = QueryHelper.ExecuteNativeQuery(db, string.Format(
               query,
               discount.ValidFrom.Value.ToString("yyyy-MM-dd"),
               discount.ValidTo.Value.ToString("yyyy-MM-dd"),
               string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId),
               string.Join(",", typeKeyParameters.Select(p => p.ParameterName)),
               discount.LoadAllSales ? "LEFT" : ""
           ), typeKeyParameters);

            return ds;
        }


        /// <summary>
        /// Returns one summary row per G2N or TO type, plus a row labeled " Total" for G2N rows
        /// without a type name. The leading space sorts that row first by Typ.
        /// </summary>
        public DataSet GetStatistics(DateTime since)
        {
            // The type id comes from the TO template's FSM type, or else from the G2N condition's
            // type. The name is prefixed "G2N: " or "TO: " by source. Change counts use >= @date
            // for G2N items, conditions and institutions, but > @date for TO instances. The final
            // columns show the G2N figure when it is positive, and the TO figure otherwise.
            var query = @"
                declare @date datetime
                set @date = '{0}'

                   SELECT
	                base.*
	                , CASE WHEN [Počet podmínek G2N] > 0 THEN [Počet podmínek G2N] else [Počet TO] END as [Počet G2N/TO]
	                , CASE WHEN changes_g2n > 0 THEN changes_g2n else changes_to END as [Počet změn G2N]
                FROM
                (
                select
                ISNULL(alteredname_0023, ' Total') as Typ
                , SUM(gg.DISCOUNT_0690)  as [Celkem G2N]
                , ISNULL(t.ID_0023_FSMTYPE, g.ID_0023_TYPE) as [Id Typu]
                , COUNT(distinct g.ID_0680) as [Počet podmínek G2N]
                , COUNT(distinct i.ID_0651) as [Počet TO]
                , COUNT(distinct ID_5000) as [Počet řádků prodejů]
                from
                T0690_GROSSTONET gg
                join T5000_SALESDATA sd ON sd.ID_5000 = gg.ID_5000_SALESDATA
                LEFT JOIN vw_T0685_G2N_DISCOUNT_ITEM it ON ID_0685 = ID_0685_G2N_DISCOUNT_ITEM
                LEFT JOIN vw_T0680_G2N_DISCOUNT g ON ID_0680 = ID_0680_G2N_DISCOUNT
                LEFT JOIN vw_T0653_TOVALUE ON ID_0653 = ID_0653_TOVALUE
                LEFT JOIN vw_T0651_TOINSTANCE i ON ID_0651 = ID_0651_TOINSTANCE
                LEFT JOIN vw_T0650_TOTEMPLATE t ON ID_0650 = ID_0650_TOTEMPLATE
                OUTER APPLY (select CASE WHEN g.ID_0680 IS NOT NULL THEN 'G2N: ' WHEN i.ID_0651 IS NOT NULL THEN 'TO: ' ELSE '' END + NAME_0023 as alteredname_0023 from vw_T0023_BEITYPE WHERE ID_0023 = ISNULL(t.ID_0023_FSMTYPE, g.ID_0023_TYPE)) x
                WHERE
                sd.DATE_5000 >= @date
                GROUP BY alteredname_0023, ISNULL(t.ID_0023_FSMTYPE, g.ID_0023_TYPE)
                ) base
                OUTER APPLY
                (
	                SELECT COUNT(distinct g.ID_0680) as changes_g2n FROM
		                T0690_GROSSTONET gg
		                join T5000_SALESDATA sd ON sd.ID_5000 = gg.ID_5000_SALESDATA
		                LEFT JOIN vw_T0685_G2N_DISCOUNT_ITEM it ON ID_0685 = ID_0685_G2N_DISCOUNT_ITEM
		                LEFT JOIN vw_T0680_G2N_DISCOUNT g ON ID_0680 = ID_0680_G2N_DISCOUNT
		                LEFT JOIN vw_T0681_G2N_DISCOUNT_DISTRIB_INST di ON di.ID_0680_G2N_DISCOUNT = g.ID_0680
	                WHERE
		                sd.DATE_5000 >= @date
		                AND g.ID_0023_TYPE = base.[Id Typu]
		                AND
		                (it.CHANGEDATE_0001 >= @date OR g.CHANGEDATE_0001 >= @date OR di.CHANGEDATE_0001 >= @date)
                ) changes_g2n
                OUTER APPLY
                (
	                select count(distinct i.ID_0651) as changes_to
	                FROM
	                T0690_GROSSTONET gg
	                join T5000_SALESDATA sd ON sd.ID_5000 = gg.ID_5000_SALESDATA
	                JOIN vw_T0653_TOVALUE val ON ID_0653 = ID_0653_TOVALUE
	                JOIN vw_T0651_TOINSTANCE i ON i.ID_0651 = val.ID_0651_TOINSTANCE
	                JOIN vw_T0650_TOTEMPLATE t ON ID_0650 = ID_0650_TOTEMPLATE
	                WHERE
	                sd.DATE_5000 >= @date
	                AND
	                t.ID_0023_FSMTYPE = base.[Id Typu]
	                AND
	                i.CHANGEDATE_0001 > @date
                ) changes_to
                order by Typ
            ";

            var db = DoGetSession();

            // The since value is inlined as yyyy-MM-dd into @date, so a value with a time of day
            // counts from midnight of that day.
            var ds = QueryHelper.ExecuteNativeQuery(db, string.Format(
               query, since.ToString("yyyy-MM-dd")
           ));

            return ds;
        }

        public void AfterRecalc()
        {
            // Sales rows with zero volume, zero count and null discount, whose G2N rows sum to
            // zero discount and zero amount, are collected in a temp table. Their G2N rows are
            // deleted before the sales rows, so no G2N row is left pointing at a deleted sale. The
            // statement then reads an fsm-to-g2n key map from the module setting XML and fills
            // SDCOLUMN_0690 where it is null. The key prefix before the first "_" picks the value:
            // "ACCB_TENDER" gives "ACCB", which maps to "23". A key without "_" yields an empty
            // prefix and falls to the else branch.
            var sql = @"
                create table dbo.#deletedIds (ID bigint not null)
                INSERT INTO #deletedIds
                                SELECT ID_5000_SALESDATA
                FROM T0690_GROSSTONET
	                JOIN T5000_SALESDATA ON ID_5000 = ID_5000_SALESDATA
                WHERE VOLUME_5000 = 0 AND COUNT_5000 = 0 AND DISCOUNT_5000 IS NULL
				GROUP BY ID_5000_SALESDATA
				HAVING SUM(DISCOUNT_0690) = 0 AND SUM(AMOUNT_0690) = 0

                ---Odmaz T0690
                delete from T0690_GROSSTONET
                where ID_5000_SALESDATA in (select ID from #deletedIds)

                -- Odmaz nulovych prodeju
                delete from
                T5000_SALESDATA
                where ID_5000 in (select ID from #deletedIds)

                --MIGRACE DAT
                --mapping table TO_FSM -> G2N_TYPE
                declare  @g2n_map table(fsm nvarchar(50), g2n nvarchar(50))

                insert into @g2n_map
                select
	                c.value('@fsm-key', 'nvarchar(50)') as FSM,
	                c.value('@g2n-key', 'nvarchar(50)') as G2N
                from vw_T0055_MODULESETTING ms
                cross apply ms.DATA_0055.nodes('/settings/torder-fsm-to-g2n/item') a(c)
                where KEY_0055 = 'SALESDATA_SETTINGS'

                UPDATE T0690_GROSSTONET SET SDCOLUMN_0690 = x.Typ
                from T0690_GROSSTONET g
	                left join vw_T0685_G2N_DISCOUNT_ITEM i
		                join vw_T0680_G2N_DISCOUNT d on d.ID_0680 = i.ID_0680_G2N_DISCOUNT
		                join vw_T0023_BEITYPE t on t.ID_0023 = d.ID_0023_TYPE
	                on i.ID_0685 = g.ID_0685_G2N_DISCOUNT_ITEM
	                left join vw_T0653_TOVALUE toval
		                join vw_T0651_TOINSTANCE toinst on toinst.ID_0651 = toval.ID_0651_TOINSTANCE
		                join vw_T0650_TOTEMPLATE totempl on toinst.ID_0650_TOTEMPLATE = totempl.ID_0650
		                join vw_T0023_BEITYPE totemplfsm on totemplfsm.ID_0023 = totempl.ID_0023_FSMTYPE
		                join @g2n_map map on map.fsm = totemplfsm.KEY_0023 collate SQL_Latin1_General_CP1_CI_AS
	                on toval.ID_0653 = g.ID_0653_TOVALUE
	                cross apply (select case substring(ISNULL(t.KEY_0023, map.g2n), 0, CHARINDEX ('_', ISNULL(t.KEY_0023, map.g2n))) when 'A' then '1'
											when 'B' then '2'
											when 'C' then '3'
											when 'D' then '4'
											when 'E' then '5'
											when 'F' then '6'
											when 'G' then '7'
											when 'H' then '8'
											when 'I' then '9'
											when 'J' then '10'
											when 'K' then '11'
											when 'L' then '12'
											when 'M' then '13'
											when 'N' then '14'
											when 'O' then '15'
											when 'P' then '16'
											when 'R' then '17'
											when 'S' then '18'
											when 'T' then '19'
											when 'Q' then '20'
											when '0' then '21'
											--krizeni nevadi, kdyz nejsou oba pouziti
											--CLIENT ONE
											when 'ACC0' then '21'
											when 'ACCD' then '22'
											when 'ACCB' then '23'
											when 'ACCGS' then '24'
											when 'ACCGSVYHOD' then '25'
											when 'ACCDNS' then '26'
										    when 'ACCDNSHROMAD' then '27'
											--CLIENT TWO
											when '1' then '22'
											when '2' then '23'
											when '3' then '24'
											when '4' then '25'
											when '5' then '26'
											when '6' then '27'
											when '7' then '28'
											when '8' then '29'
											when '9' then '30'
											--CLIENT THREE
										    when 'LORSARA' then '31'
											when 'GLENB' then '32'
											when 'GLENC' then '33'
											when 'GLEND' then '34'
											when 'GLENE' then '35'
											when 'GLENF' then '36'
											when 'GLENG' then '37'
											when 'GLENH' then '38'
											when 'GLENI' then '39'
											when 'GLENJ' then '40'
                                                        when 'GLENK' then '41'
		                                                --CLIENT FOUR
		                                                when 'XANA' then '41'
											when 'XANB' then '42'
											when 'XANC' then '43'
                                                        --CLIENT THREE SK
											when 'GLENSKB' then '1'
											when 'GLENSKD' then '2'
											when 'GLENSKQ' then '3'
                                                        when 'GLENSKA' then '4'
                                                        when 'GLENSKG' then '9'
                                                        when 'GLENSKH' then '10'
                                                        when 'GLENSKI' then '11'
                                                        when 'GLENSKJ' then '12'
                                                        when 'GLENSKK' then '13'
                                                        when 'GLENSKL' then '14'
                                                        when 'GLENSKM' then '15'
                                                        when 'GLENSKN' then '16'
                                                        when 'GLENSKO' then '17'
                                                        when 'GLENSKP' then '18'
		                                                when 'DORRILOR' then '19'
		                                                when 'GLENSKS' then '20'
		                                                when 'GLENSK0' then '21'
		                                                --CLIENT FIVE CZ
		                                                when 'IMPORTA' then '31'
											when 'IMPORTB' then '32'
											when 'IMPORTC' then '33'
											when 'IMPORTD' then '34'
											when 'IMPORTE' then '35'
											when 'IMPORTF' then '36'
											else
                                                            case
                                                                when g.ID_0653_TOVALUE is not null then '5'
                                                                when g.ID_3711_WHTRANSACTIONITEM is not null then '8'
                                                                else '99' end

										end as Typ) x
                WHERE SDCOLUMN_0690 IS NULL
            ";

            // The whole batch runs as one command without parameters, and the scalar result is
            // ignored.
            QueryHelper.ExecuteScalar(DoGetSession(), sql, null);
        }
    }
}
