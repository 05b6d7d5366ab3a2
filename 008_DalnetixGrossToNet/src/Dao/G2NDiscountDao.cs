/*
 * Reads and shapes gross-to-net discount data. Discount entities are loaded through NHibernate
 * criteria, while stored procedures handle paged search, history, the minimum generation date and
 * dummy sales generation. For sales figures, SQL text is built from a template with date bounds, a
 * product IN list and a distributor/institution condition from GrossToNetDaoHelper; it runs on the
 * session from DoGetSession and writes the totals straight onto the caller's discount DTO items.
 * FastLoadDto and GetItems turn rows of the item view into DTOs through populateItem, which maps
 * columns by name and skips database nulls. Several SQL builders need non-empty id lists, because
 * an empty list produces an empty IN clause.
 */
namespace Dalnetix.GrossToNet.Dao
{
    using Contract;
    using Domain;
    using FluentNHibernate.Conventions;
    using Microsoft.Data.SqlClient;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Hql.Ast.ANTLR;
    using NHibernate.Type;
    using NHibernate.Util;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.Common.Domain;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core;
    using Dalnetix.Product.Service.Contract.ET;
    using Dalnetix.Product.Service.Contract.Dto;
    using Dalnetix.GrossToNet.Contract.Dto;
    using Dalnetix.GrossToNet.Dto.Helper;
    using Dalnetix.EnumerationTables;
    using System.Collections;
    using System.Data.Common;
    using System.Globalization;

    public class G2NDiscountDao : Core.Dao.Hibernate.HibernateDao<G2NDiscount>, IG2NDiscountDao
    {
        /// <summary>
        /// Filter triple passed to SearchDiscounts. The private BuildInParameter overload flattens
        /// each instance to "distributor,code,institution" and joins the instances with ";".
        /// </summary>
        public class DistributorInstitution 
        {
            public Guid DistributorId { get; set; }
            public string DistributorInstitutionCode { get; set; }
            public Guid InstitutionId { get; set; }
        }
        /// <summary>
        /// Runs a distinct projection of DynField.Id over distributor/institution rows. The
        /// IsNotNull restriction drops rows with no dynamic field before projecting, so the list
        /// holds ids only and contains no nulls.
        /// </summary>
        public IList<Guid> GetUsedProfiles()
        {
            var result = DoGetSession(true).CreateCriteria<Domain.G2NDiscountDistribInst>();
            result.AddActiveFlag();
            result.Add(Restrictions.IsNotNull("DynField"));
            result.SetProjection(Projections.Distinct(Projections.Property("DynField.Id")));

            return result.List<Guid>();
        }

        public DataTable SearchDiscounts(
            IEnumerable<string> columns,
            IEnumerable<string> itemColumns,
            IEnumerable<string> profileColumns,
            IEnumerable<string> institutionColumns,
            IEnumerable<Guid> stateColumns,
            DateTime? dateFrom,
            DateTime? dateTo,
            Guid? institutionId,
            IEnumerable<Guid> typeIds,
            IEnumerable<Guid> stateIds,
            IEnumerable<Guid> distributorIds,
            IEnumerable<Guid> ownerIds,
            string institution,
            IEnumerable<Guid> geounitIds,
            IEnumerable<Guid> productIds,
            IEnumerable<DistributorInstitution> institutions,
            IEnumerable<Guid> roleIds,
            int recordFrom,
            int recordTo,
            IEnumerable<string> orderColumns,
            bool isAscending,
            bool getCount,
            out int count,
            IEnumerable<string> g2NProfileColumns = null,
            bool filterTenderNonApplicable = false,
            CancellationToken token = default)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();

            if (columns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST", BuildInParameter(columns, false)));
            }

            if (itemColumns != null && itemColumns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST_ITEMS", BuildInParameter(itemColumns, false)));
            }

            if (profileColumns != null && profileColumns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST_PROFILES", BuildInParameter(profileColumns)));
            }

            if (g2NProfileColumns != null && g2NProfileColumns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST_G2N_PROFILES", BuildInParameter(g2NProfileColumns)));
            }

            if (institutionColumns != null && institutionColumns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST_INST", BuildInParameter(institutionColumns, false)));
            }

            if (stateColumns != null && stateColumns.Any())
            {
                sqlParameters.Add(new SqlParameter("@COLUMN_LIST_STATES", BuildInParameter(stateColumns)));
            }

            // The optional single institution becomes a list of zero or one ids, so
            // AddIdArrayParam gets a list in both cases.
            var institutionIds = new List<Guid>();
            if (institutionId.HasValue)
            {
                institutionIds.Add(institutionId.Value);
            }

            // The AddIdArrayParam parameters here and below are added unconditionally, even for
            // null or empty sequences. What AddIdArrayParam does with those inputs decides whether
            // the procedure applies the filter.
            sqlParameters.AddIdArrayParam("@ID_0012_INSITUTION", institutionIds);
            sqlParameters.Add(new SqlParameter("@TEXT_0012_INSITUTION", institution));
            sqlParameters.Add(new SqlParameter("@DATE_FROM", dateFrom));
            sqlParameters.Add(new SqlParameter("@DATE_TO", dateTo));

            if (distributorIds != null && distributorIds.Any())
            {
                sqlParameters.Add(new SqlParameter("@DISTRIBUTOR_ID_LIST", BuildInParameter(distributorIds)));
            }

            sqlParameters.AddIdArrayParam("@TYPE_ID_LIST", typeIds);
            sqlParameters.AddIdArrayParam("@STATE_ID_LIST", stateIds);
            sqlParameters.AddIdArrayParam("@OWNER_ID_LIST", ownerIds);
            sqlParameters.AddIdArrayParam("@GEOUNIT_ID_LIST", geounitIds);
            sqlParameters.AddIdArrayParam("@PRODUCT_ID_LIST", productIds);

            if (institutions != null && institutions.Any())
            {
                sqlParameters.Add(new SqlParameter("@INST_LIST", BuildInParameter(institutions)));
            }

            if(roleIds != null && roleIds.Any())
            {
                sqlParameters.Add(new SqlParameter("@ROLE_LIST", BuildInParameter(roleIds)));
            }

            sqlParameters.Add(new SqlParameter("@FILTER_TENDER_NONAPPLICABLE", filterTenderNonApplicable));

            // Ordering is sent only when distributorIds is non-null (an empty list counts as
            // non-null) and orderColumns is non-null. Otherwise neither @ORDER_COLUMNS_LIST nor
            // @ORDER is sent, and isAscending has no effect.
            if (distributorIds != null)
            {
                if (orderColumns != null)
                {
                    sqlParameters.Add(new SqlParameter("@ORDER_COLUMNS_LIST", BuildInParameter(orderColumns, false)));
                    sqlParameters.Add(new SqlParameter("@ORDER", isAscending ? "ASC" : "DESC"));
                }
            }

            // recordFrom and recordTo pass the paging window through unchanged. getCount is sent
            // as 1 or 0.
            sqlParameters.Add(new SqlParameter("@RECORD_FROM", recordFrom));
            sqlParameters.Add(new SqlParameter("@RECORD_TO", recordTo));
            sqlParameters.Add(new SqlParameter("@USE_COUNT", getCount ? 1 : 0));

            // Output parameter declared as int. Its Value can only be read once ExecuteNativeQuery
            // has returned.
            SqlParameter totalRows = new SqlParameter("@TotalRows", SqlDbType.Int);
            totalRows.Direction = ParameterDirection.Output;
            sqlParameters.Add(totalRows);

            DataSet dataSet = ExecuteNativeQuery("proc_T0680_G2N_DISCOUNT_search", sqlParameters, token);
            // A DBNull total is reported as a count of 0 rather than failing the cast.
            count = totalRows.Value is DBNull ? 0 : (int)totalRows.Value;

            return dataSet.Tables[0];
        }

        private string BuildInParameter(IEnumerable<DistributorInstitution> institutions)
        {
            var institutionList = institutions.ToList();
            if (!institutionList.Any())
            { 
                    return null;
            }

            return string.Join(";", institutionList.Select(i => string.Format("{0},{1},{2}", 
                i.DistributorId, 
                i.DistributorInstitutionCode,
                i.InstitutionId
                )));
        }

        /// <summary>
        /// Calls the history procedure with the discount id as its single positional parameter.
        /// AddEntity maps each returned row onto a G2NHistory instance.
        /// </summary>
        public IList<G2NHistory> GetHistory(Guid discountId)
        {
            var result = Session.CreateSQLQuery("exec proc_T0680_G2N_DISCOUNT_history ?")
                .AddEntity(typeof(G2NHistory))
                .SetGuid(0, discountId);

            return result.List<G2NHistory>();
        }

        /// <summary>
        /// Builds a criteria query over G2NDiscount. The left outer join to ParentDiscount lets the
        /// date filters fall back to the parent's dates and lets parentOnly test for a missing
        /// parent without dropping top-level discounts. Every supplied filter is ANDed onto the
        /// root.
        /// </summary>
        public IList<G2NDiscount> Search(
            DateTime? dateFrom,
            DateTime? dateTo,
            IEnumerable<Guid> stateIds,
            IEnumerable<Guid> typeIds,
            bool parentOnly,
            IEnumerable<Tuple<Guid, string>> distInstCodes = null,
            IEnumerable<Tuple<Guid, string>> profileDistributor = null,
            bool? disableTO = null,
            IEnumerable<Guid> productIds = null,
            IEnumerable<Guid> institutions = null)
        {
            ICriteria result = DoGetSession(true).CreateCriteria<G2NDiscount>();
            result.AddActiveFlag();
            result.CreateAlias("ParentDiscount", "ParentDiscount", NHibernate.SqlCommand.JoinType.LeftOuterJoin);

            // Keeps discounts that may still be running on or after dateFrom. That means any
            // discount whose own Date or ValidTo is on or after the start day, a top-level
            // discount with neither date (open-ended), or a child with neither date whose parent's
            // Date or ValidTo is on or after that day. The time of day is cut off with .Date
            // before ToUtcDate, so a 14:30 input compares as midnight of that day.
            if (dateFrom.HasValue)
            {
                var dor = Restrictions.Disjunction()
                    .Add(Restrictions.Ge("Date", dateFrom.Value.Date.ToUtcDate()))
                    .Add(Restrictions.Ge("ValidTo", dateFrom.Value.Date.ToUtcDate()))
                    .Add(Restrictions.And(Restrictions.And(Restrictions.IsNull("Date"), Restrictions.IsNull("ValidTo")), Restrictions.IsNull("ParentDiscount.Id")))
                    .Add(
                    Restrictions.Conjunction()
                    .Add(Restrictions.IsNull("Date"))
                    .Add(Restrictions.IsNull("ValidTo"))
                    .Add(Restrictions.Or(Restrictions.Ge("ParentDiscount.Date", dateFrom.Value.Date.ToUtcDate()), Restrictions.Ge("ParentDiscount.ValidTo", dateFrom.Value.Date.ToUtcDate())))
                    );
                result.Add(dor);
            }
            // Mirror of the dateFrom block, using Date/ValidFrom against the end day.
            // DateTime.MinValue is treated like null, meaning no upper bound.
            if (dateTo.HasValue && dateTo.Value > DateTime.MinValue)
            {
                var dor = Restrictions.Disjunction()
                    .Add(Restrictions.Le("Date", dateTo.Value.Date.ToUtcDate()))
                    .Add(Restrictions.Le("ValidFrom", dateTo.Value.Date.ToUtcDate()))
                    .Add(Restrictions.And(Restrictions.And(Restrictions.IsNull("Date"), Restrictions.IsNull("ValidFrom")), Restrictions.IsNull("ParentDiscount.Id")))
                    .Add(
                    Restrictions.Conjunction()
                    .Add(Restrictions.IsNull("Date"))
                    .Add(Restrictions.IsNull("ValidFrom"))
                    .Add(Restrictions.Or(Restrictions.Le("ParentDiscount.Date", dateTo.Value.Date.ToUtcDate()), Restrictions.Le("ParentDiscount.ValidFrom", dateTo.Value.Date.ToUtcDate())))
                    );
                result.Add(dor);
            }

            // The product filter joins active Items and keeps discounts that have at least one
            // item for one of the given products.
            if (productIds != null && productIds.Any())
            {
                ICriteria itemCriteria = result.CreateSubCriteria<G2NDiscount>(x => x.Items);
                itemCriteria.AddActiveFlag();
                itemCriteria.Add(Restrictions.In("Product.Id", productIds.ToArray()));
            }

            if (stateIds != null && stateIds.Any())
            {
                result.Add(Restrictions.In("State.Id", stateIds.ToArray()));
            }
            if (typeIds != null && typeIds.Any())
            {
                result.Add(Restrictions.In("Type.Id", typeIds.ToArray()));
            }

            // Restricts the result to discounts without a parent, through the aliased left join.
            if (parentOnly)
            {
                result.Add(Restrictions.IsNull("ParentDiscount.Id"));
            }

            // The join to DistributorsAndInstitutions is created as soon as any of the three
            // filters is non-null, even if it is empty. The filters supplied are ORed, so a
            // discount matches if one of its active rows satisfies any of them.
            if (distInstCodes != null || profileDistributor != null || institutions != null)
            {
                var dor = Restrictions.Disjunction();
                ICriteria itemCriteria = result.CreateSubCriteria<G2NDiscount>(x => x.DistributorsAndInstitutions);
                itemCriteria.AddActiveFlag();
                // Left join, so rows without a distributor (institution-only rows) can still match
                // the institutions branch.
                itemCriteria.CreateAlias("Distributor", "Distributor", NHibernate.SqlCommand.JoinType.LeftOuterJoin);

                if (distInstCodes != null)
                {
                    // Adds the condition over Distributor.Id and DistributorInstitutionCode built
                    // from the pairs in distInstCodes.
                    var sampCrit = itemCriteria.WhereInGuidStringTuple("Distributor.Id", "DistributorInstitutionCode", distInstCodes);
                    dor.Add(sampCrit);
                }

                if (profileDistributor != null)
                {
                    // Item1 is compared with the distributor id and Item2 with DynFieldValue. Each
                    // pair must match both values, and the pairs are ORed together.
                    var profileDisjunction = Restrictions.Disjunction();
                    foreach (var item in profileDistributor)
                    {
                        profileDisjunction.Add(Restrictions.And(Restrictions.Eq("DynFieldValue", item.Item2), Restrictions.Eq("Distributor.Id", item.Item1)));
                    }
                    dor.Add(profileDisjunction);
                }

                if (institutions != null)
                {
                    dor.Add(Restrictions.In("Institution.Id", institutions.ToArray()));
                }

                itemCriteria.Add(dor);
            }

            // A null disableTO leaves DisableCreatingTO unfiltered. true or false restricts the
            // result to that exact value.
            if (disableTO != null)
            {
                result.Add(Restrictions.Eq("DisableCreatingTO", disableTO));
            }

            return result.List<G2NDiscount>();
        }

        /// <summary>
        /// Returns items of other discounts that overlap the given one. Such a discount is in one
        /// of the states and types, its validity (row dates, falling back to discount dates)
        /// intersects the discount's ValidFrom..ValidTo, and it has an item for one of the
        /// discount's products. Its distributor/institution rows must also resolve to codes that
        /// satisfy the institution condition built below. Each row is mapped with populateItem.
        /// </summary>
        public List<G2NDiscountItemDto> GetItems(IEnumerable<Guid> stateIds, IEnumerable<Guid> typeIds, G2NDiscountDto discount, Guid? chainProfileId, bool useOnlyZC = false)
        {
            // Placeholders: {0} states, {1} types, {2}/{3} the discount's date literals or NULL,
            // {4} product ids, {5} the institution condition, {6} the chain profile id or NULL.
            // The outer apply resolves every distributor/institution row of a candidate discount
            // to distributor-institution code rows. With useOnlyZC it uses only the
            // distributor-plus-code branch. Otherwise it also ORs in a match by institution with
            // intersecting validity, and a union over the profile value history.
            var sqlTemplate = @"
                select * from vw_T0685_G2N_DISCOUNT_ITEM
                WHERE ID_0680_G2N_DISCOUNT IN
                (
                select distinct ID_0680
                from
	                vw_T0680_G2N_DISCOUNT dis
	                JOIN vw_T0681_G2N_DISCOUNT_DISTRIB_INST inst ON inst.ID_0680_G2N_DISCOUNT = dis.ID_0680
	                outer apply(
	                select dist.ID_0012_INSTITUTION, dist.CUSTOMER_CODE_5011, ID_5010, ID_5010_PARENT
		                FROM vw_T5011_DISTRIB_INST_CODE dist
						JOIN T5010_DISTRIBUTOR ON ID_5010 = dist.ID_5010_DISTRIBUTOR
						WHERE
		                --PRES ZC
		                (dist.ID_5010_DISTRIBUTOR = inst.ID_5010_DISTRIBUTOR AND dist.CUSTOMER_CODE_5011 = inst.DISTRIB_INST_CODE_0681)
                " + (useOnlyZC ? "" : @"
		                OR
		                --PRES INSTITUCI
		                (dist.ID_0012_INSTITUTION = inst.ID_0012_INSTITUTION AND dbo.fn_AreDateRangesIntersecting(dist.VALIDFROM_5011, dist.VALIDTO_5011, ISNULL(inst.VALIDFROM_0681, dis.VALIDFROM_0680), ISNULL(inst.VALIDTO_0681, dis.VALIDTO_0680)) = 1 )
		                union
		                --PRES RETEZEC
	                select dis.ID_0012_INSTITUTION, dis.CUSTOMER_CODE_5011, ID_5010, ID_5010_PARENT
		                from
		                (select RANK() OVER (PARTITION BY ID_0001_OWNER ORDER BY CHANGEDATE_0064 DESC) AS RR, hh.ID_0001_OWNER FROM vw_T0065_DFVALUEHISTORY hh WHERE
				                inst.DFITEM_VALUE_0064 = hh.VALUE_0064
				                AND ID_0061_DFITEM = {6}
				                AND CAST(hh.CHANGEDATE_0001 as date) < ISNULL(inst.VALIDTO_0681, dis.VALIDTO_0680)
		                ) hh
		                 JOIN vw_T5011_DISTRIB_INST_CODE dis ON dis.ID_0012_INSTITUTION = hh.ID_0001_OWNER
						 JOIN T5010_DISTRIBUTOR ON ID_5010 = dis.ID_5010_DISTRIBUTOR
		                 WHERE RR = 1 AND dis.ID_5010_DISTRIBUTOR = inst.ID_5010_DISTRIBUTOR
                ") + @"    ) d
					LEFT JOIN T5010_DISTRIBUTOR parentd ON parentd.ID_5010 = d.ID_5010_PARENT
                WHERE
                    dis.ID_0023_STATE IN ({0})
                    AND dis.ID_0023_TYPE IN ({1})
                    AND dbo.fn_AreDateRangesIntersecting({2}, {3}, ISNULL(inst.VALIDFROM_0681, dis.VALIDFROM_0680), ISNULL(inst.VALIDTO_0681, dis.VALIDTO_0680)) = 1
                    AND {5}
                )
                AND ID_0600_PRODUCT IN ({4})
                ";

            // When any distributor/institution of the discount names an institution, the filter is
            // simply those institution ids. Otherwise the helper's sales-data condition is
            // rewritten for this query's aliases. The Replace calls only work while the helper
            // emits exactly these substrings; if its text changes, the replacements silently do
            // nothing.
            var institutionsStr = "";
            if (discount.DistributorInstitutions.Any(x => x.Institution != null))
            {
                institutionsStr = "d.ID_0012_INSTITUTION IN (" + string.Join(",", discount.DistributorInstitutions.Where(i => i.Institution != null).Select(i => string.Format("'{0}'", i.Institution.Id))) + ")";
            }
            else
            {
                // we need to change TO COLUMN NAMES according the new select
                institutionsStr = GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId)
                    .Replace("sd.INFO1_5000", "d.CUSTOMER_CODE_5011")
                    .Replace("sd.DATE_5000 >=", "ISNULL(inst.VALIDTO_0681, '2099-12-31') >=")
                    .Replace("sd.DATE_5000 <=", "ISNULL(inst.VALIDFROM_0681, '2000-01-01') <=");
            }

            // stateIds, typeIds and discount.Items must be non-empty, since an empty join produces
            // "IN ()", which SQL Server rejects. Dates are written as quoted yyyy-MM-dd literals,
            // and an open end becomes NULL.
            var query = string.Format(sqlTemplate,
                string.Join(",", stateIds.Select(i => $"'{i}'")),
                string.Join(",", typeIds.Select(i => $"'{i}'")),
                discount.ValidFrom.HasValue ? ("'" + discount.ValidFrom.Value.ToString("yyyy-MM-dd") + "'") : "NULL",
                discount.ValidTo.HasValue ? ("'" + discount.ValidTo.Value.ToString("yyyy-MM-dd") + "'") : "NULL",
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                institutionsStr,
                chainProfileId.HasValue ? $"'{chainProfileId.Value}'" : "NULL");

            // populateItem ignores any view column it has no case for, so extra columns of the
            // item view are harmless.
            DataSet result = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);

            var items = new List<G2NDiscountItemDto>();

            foreach (DataRow row in result.Tables[0].Rows)
            {
                var item = new G2NDiscountItemDto();
                populateItem(item, row, result.Tables[0]);

                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Loads the active children of one parent. A null or empty states list returns children in
        /// every state.
        /// </summary>
        public IList<G2NDiscount> GetChildDiscounts(Guid parentId, List<Guid> states)
        {
            ICriteria result = DoGetSession(true).CreateCriteria<G2NDiscount>();
            result.AddActiveFlag();
            result.Add(Restrictions.Eq("ParentDiscount.Id", parentId));

            if (states != null && states.Any())
            {
                result.Add(Restrictions.In("State.Id", states.ToArray()));
            }

            return result.List<G2NDiscount>();
        }

        /// <summary>
        /// The procedure's first table holds the date in its first cell, read by round-tripping
        /// through ToString and DateTime.Parse. An empty first table or a DBNull cell makes this
        /// throw. Any further tables are handed back as changedData after the first is removed, so
        /// changedData.Tables[0] is the second procedure result. With a single table, changedData
        /// is an empty DataSet.
        /// </summary>
        public DateTime GetMinDateToGenerate(out DataSet changedData)
        {
            DataSet dataSet = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), "exec proc_T0690_GROSSTONET_getMinDateToGenerate");
            string result = dataSet.Tables[0].Rows[0][0].ToString();
            changedData = new DataSet();
            if (dataSet.Tables.Count > 1)
            {
                dataSet.Tables.RemoveAt(0);
                changedData = dataSet;
            }

            return DateTime.Parse(result);
        }

        /// <summary>
        /// The Spring Transaction attribute wraps the procedure call in a transaction. since is
        /// declared as SqlDbType.Date, and a null chainId or defaultInstitutionId is passed through
        /// as an unset uniqueidentifier.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public void GenerateSalesData(DateTime since, List<Guid> discountIds, Guid? chainId = null, Guid? defaultInstitutionId = null)
        {
            var parameters = new List<SqlParameter>();
            parameters.AddIdArrayParam("@DiscountIds", discountIds);
            parameters.Add(QueryHelper.CreateParameter("@Since", SqlDbType.Date, since));
            parameters.Add(QueryHelper.CreateParameter("@ChainId", SqlDbType.UniqueIdentifier, chainId));
            parameters.Add(QueryHelper.CreateParameter("@DefaultInstitution", SqlDbType.UniqueIdentifier, defaultInstitutionId));
            ExecuteNativeQuery("proc_T0690_GROSSTONET_generateDummySales", parameters);
        }

        /// <summary>
        /// Sums sales per product over roughly the last 180 days, in 30-day buckets. Period is the
        /// whole number of days since the sale, divided by 30 with integer division. The
        /// institution join (alias i) is added only when some distributor/institution of the
        /// discount names an institution.
        /// </summary>
        public void GetHistoricalSalesData(G2NDiscountDto discount, Guid? chainProfileId)
        {
            if (discount.Items == null || !discount.Items.Any())
            {
                return;
            }

            var breakdownByInstitution = discount.DistributorInstitutions.Any(x => x.Institution != null);
            var sqlTemplate = @"select p.ID_0600, Period, sum(sd.COUNT_5000) as Sales
                                 from T5000_SALESDATA sd
                                 cross apply (select datediff(day, sd.DATE_5000, current_timestamp) / (30) as Period) sdp
                                 join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                                 join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                          " + (breakdownByInstitution ? "join T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION " : "") + @"left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                                 where sd.DATE_5000 >= dateadd(day, -180, current_timestamp)
	                                 and p.ID_0600 in ({0})
	                                 and ({1})
                                 group by p.ID_0600, Period";

            var query = string.Format(sqlTemplate,
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId));

            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);

            foreach (DataRow row in result.Tables[0].Rows)
            {
                // Buckets are cumulative. Period 0 counts toward the 30-, 90- and 180-day totals,
                // 1–2 toward 90 and 180, and 3–5 toward 180 only. For example, a sale 45 days ago
                // gives 45/30 = 1 and is added to Sales90Days and Sales180Days. A sale dated
                // exactly 180 days back gives period 6, which no branch takes.
                int period = (int)row["Period"];
                decimal sales = (int)row["Sales"];
                Guid productId = (Guid)row["ID_0600"];
                // Each product in the result came from the IN list of discount.Items, so a
                // matching item exists.
                var item = discount.Items.First(i => i.Product.Id == productId);
                if (period == 0)
                {
                    // Sales30Days is assigned, since there is one period-0 row per product.
                    // Sales90Days and Sales180Days are added to without being reset here, so they
                    // build on whatever values the DTO already held.
                    item.Sales30Days = sales;
                    item.Sales90Days += sales;
                    item.Sales180Days += sales;
                }
                else if (period < 3)
                {
                    item.Sales90Days += sales;
                    item.Sales180Days += sales;
                }
                else if (period < 6)
                {
                    item.Sales180Days += sales;
                }
            }
        }

        /// <summary>
        /// Uses the discount's validity window shifted back one year, with fixed bounds standing in
        /// for an open start or end. BETWEEN includes both ends. Returns without querying when
        /// there are no items or no distributor/institution rows.
        /// </summary>
        public void GetPreviousYearSalesData(G2NDiscountDto discount, Guid? chainProfileId)
        {
            if (discount.Items == null || !discount.Items.Any() || discount.DistributorInstitutions == null || !discount.DistributorInstitutions.Any())
            {
                return;
            }

            string sqlTemplate = @"select p.ID_0600, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume
from T5000_SALESDATA sd
join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
where sd.DATE_5000 between '{0}' AND '{1}'
	and p.ID_0600 in ({2})
	and ({3})
group by p.ID_0600";

            var query = string.Format(sqlTemplate,
                discount.ValidFrom.HasValue ? discount.ValidFrom.Value.AddYears(-1).ToString("yyyy-MM-dd") : "2000-01-01",
                discount.ValidTo.HasValue ? discount.ValidTo.Value.AddYears(-1).ToString("yyyy-MM-dd") : "2070-01-01",
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId));

            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);

            foreach (DataRow row in result.Tables[0].Rows)
            {
                // SUM over the count column must come back as int for this unboxing. Volume goes
                // through Convert.ToDecimal, so any numeric type works there. Both previous-year
                // fields are overwritten, not added to.
                decimal sales = (int)row["Sales"];
                decimal volume = Convert.ToDecimal(row["Volume"]);
                Guid productId = (Guid)row["ID_0600"];
                var item = discount.Items.First(i => i.Product.Id == productId);
                if (item != null)
                {
                    item.SalesPreviousYear = sales;
                    item.GrossPreviousYear = volume;
                }
            }
        }

        /// <summary>
        /// Sums sales and volume per product inside the discount's validity window. With
        /// breakDownByPriceChange, each product is also split by the product price row of one fixed
        /// price type valid on the sale date. That price row's validity then picks the matching
        /// item, so items split at price changes each receive their own period's sales.
        /// </summary>
        public void GetActualSalesData(G2NDiscountDto discount, Guid? chainProfileId, bool breakDownByPriceChange = false)
        {
            if (discount.Items == null || !discount.Items.Any() || discount.DistributorInstitutions == null || !discount.DistributorInstitutions.Any())
            {
                return;
            }

            bool breakdownByInstitution = discount.DistributorInstitutions.Any(x => x.Institution != null);
            string sqlTemplate = @"select p.ID_0600, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume" + (breakDownByPriceChange ? ", pp.ID_0606, min(pp.VALIDFROM_0606) as VALIDFROM_0606, max(pp.VALIDTO_0606) as VALIDTO_0606" : "") + @"
                    from T5000_SALESDATA sd
                    join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT" + (breakDownByPriceChange ? $@"
                    JOIN vw_T0606_PRODUCTPRICE PP ON PP.ID_0600_PRODUCT = p.ID_0600
						AND PP.ID_0023_PRICETYPE = '3B6F8789-6BAE-44C2-8383-B8884C25F46E'
						AND DBO.FN_ISDATEVALIDINCLUSIVE(sd.DATE_5000, PP.VALIDFROM_0606, PP.VALIDTO_0606) = 1" : "") + (breakdownByInstitution ? " join T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION " : "") + @"
                    join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                    left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                    where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                    and p.ID_0600 in ({2})
	                    and ({3})
                    group by p.ID_0600" + (breakDownByPriceChange ? ", pp.ID_0606 " : "");

            var query = string.Format(sqlTemplate,
                discount.ValidFrom.HasValue ? discount.ValidFrom.Value.ToString("yyyy-MM-dd") : "2000-01-01",
                discount.ValidTo.HasValue ? discount.ValidTo.Value.ToString("yyyy-MM-dd") : "2070-01-01",
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId));

            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);

            // Totals are zeroed before adding, so an item without sales ends at 0 rather than
            // keeping an older value.
            foreach (var item in discount.Items)
            {
                item.Gross = item.Sales = 0;
            }

            foreach (DataRow row in result.Tables[0].Rows)
            {
                decimal sales = (int)row["Sales"];
                Guid productId = (Guid)row["ID_0600"];
                decimal volume = Convert.ToDecimal(row["Volume"]);
                // The price validity columns exist only in the breakdown query. Without them, both
                // from and to stay null.
                DateTime? from = !result.Tables[0].Columns.Contains("VALIDFROM_0606")
                        ? null
                        : (!row["VALIDFROM_0606"].GetType().Equals(typeof(DBNull))
                            ? ((DateTime?)row["VALIDFROM_0606"]).ToUtcDate()
                            : null);
                DateTime? to = !result.Tables[0].Columns.Contains("VALIDTO_0606")
                        ? null
                        : (!row["VALIDTO_0606"].GetType().Equals(typeof(DBNull))
                            ? ((DateTime?)row["VALIDTO_0606"]).ToUtcDate()
                            : null);

                // Price bounds at or beyond the discount's edges become null, so they match items
                // with open ends. For example, a discount running day 1 to day 31 with a price
                // valid from day 10 to past day 31 gives from = day 10 and to = null. If
                // discount.ValidFrom is null, the lifted comparison is false and from is kept.
                if (from <= discount.ValidFrom)
                {
                    from = null;
                }

                if (to >= discount.ValidTo)
                {
                    to = null;
                }

                IEnumerable<G2NDiscountItemDto> items = discount.Items
                    .Where(i => i.Product.Id == productId);
                G2NDiscountItemDto item = null;

                // Without breakdown, every row for a product goes to that product's first item.
                // With breakdown, the item's ValidFrom and ValidTo must equal the adjusted bounds
                // exactly; a row with no such item is dropped.
                if (items.Count() > 0 && !breakDownByPriceChange)
                {
                    item = items.FirstOrDefault();
                }
                else
                {
                    item = items.FirstOrDefault(x => x.ValidFrom == from && x.ValidTo == to);
                }

                if (item != null)
                {
                    item.Sales += sales;
                    item.Gross += volume;
                    // Recomputed after every addition, so it ends as total gross divided by total
                    // sales. Zero sales gives 0 instead of dividing by zero.
                    item.SalesAveragePrice = item.Sales > 0 ? item.Gross / item.Sales : 0;
                }
            }
        }

        /// <summary>
        /// Groups sales by product and day, then gives each day to the first item of that product
        /// whose ValidFrom..ValidTo contains it. Both ends are inclusive and a missing end is
        /// unbounded. With items A ending on day 14 and B starting on day 15, day 14 goes to A and
        /// day 15 to B; if items overlap, the earlier one in the list wins. DistributorInstitutions
        /// is read without a null check here.
        /// </summary>
        public void GetActualSalesDataByDate(G2NDiscountDto discount, Guid? chainProfileId)
        {
            if (discount.Items == null || !discount.Items.Any())
            {
                return;
            }

            var breakdownByInstitution = discount.DistributorInstitutions.Any(x => x.Institution != null);
            string sqlTemplate = @"select p.ID_0600, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume, sd.DATE_5000 
                    from T5000_SALESDATA sd
                    join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT" + (breakdownByInstitution ? " join T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION " : "") + @"
                    join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                    left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                    where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                    and p.ID_0600 in ({2})
	                    and ({3})
                    group by p.ID_0600, sd.DATE_5000";

            var query = string.Format(sqlTemplate,
                discount.ValidFrom.HasValue ? discount.ValidFrom.Value.ToString("yyyy-MM-dd") : "2000-01-01",
                discount.ValidTo.HasValue ? discount.ValidTo.Value.ToString("yyyy-MM-dd") : "2070-01-01",
                string.Join(",", discount.Items.Select(i => $"'{i.Product.Id}'")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId));

            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);

            foreach (var item in discount.Items)
            {
                item.Gross = item.Sales = 0;
            }

            foreach (DataRow row in result.Tables[0].Rows)
            {
                decimal sales = (int)row["Sales"];
                Guid productId = (Guid)row["ID_0600"];
                decimal volume = Convert.ToDecimal(row["Volume"]);
                DateTime date = ((DateTime)row["DATE_5000"]).ToUtcDate();

                var item = discount.Items.FirstOrDefault(i =>
                {
                    if (i.Product.Id == productId && (!i.ValidFrom.HasValue ||
                                                      i.ValidFrom.Value <= date) &&
                        (!i.ValidTo.HasValue || i.ValidTo.Value >= date))
                    {
                        return true;
                    }

                    return false;
                });
                if (item != null)
                {
                    item.Sales += sales;
                    item.Gross += volume;
                    item.SalesAveragePrice = item.Sales > 0 ? item.Gross / item.Sales : 0;
                }
            }
        }

        public void GetActualSalesDataByItemOnly(G2NDiscountDto discount)
        {
            if (discount.Items == null || !discount.Items.Any())
            {
                return;
            }

            string sqlTemplate = @"select p.ID_0600, ISNULL(parentd.ID_5010, d.ID_5010) AS ID_5010, sd.INFO1_5000, sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume
                    from T5000_SALESDATA sd
                    join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                    join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                    left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                    where sd.DATE_5000 >= '{0}' and sd.DATE_5000 <= '{1}'
	                    and ({2})
                    group by p.ID_0600, sd.INFO1_5000, ISNULL(parentd.ID_5010, d.ID_5010) ";

            var parameters = new List<SqlParameter>();
            var conditions = new List<string>();
            foreach (var discountItem in discount.Items)
            {
                string parameterName = "@DIST_INST_CODE_" + conditions.Count;
                // A null code is sent as an empty string. Sales with an empty code then pass the
                // SQL filter, but the match later compares against the item's null code, so those
                // rows are not added.
                parameters.Add(new SqlParameter(parameterName, discountItem.DistributorInstitutionCode ?? string.Empty));
                conditions.Add(string.Format(" ( p.ID_0600 = '{0}' and '{1}' in (d.ID_5010, parentd.ID_5010)  and sd.INFO1_5000 = {2} )", discountItem.Product.Id, discountItem.DistributorId, parameterName));
            }

            var query = string.Format(sqlTemplate,
                discount.ValidFrom.HasValue ? discount.ValidFrom.Value.ToString("yyyy-MM-dd") : "2000-01-01",
                discount.ValidTo.HasValue ? discount.ValidTo.Value.ToString("yyyy-MM-dd") : "2070-01-01",
                string.Join(" or ", conditions));

            // Unlike the other sales queries, this one takes a parameter list, because the codes
            // are not formatted into the text.
            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query, parameters, CommandType.Text, CancellationToken.None);

            foreach (var item in discount.Items)
            {
                item.Gross = item.Sales = 0;
            }

            foreach (DataRow row in result.Tables[0].Rows)
            {
                decimal sales = (int)row["Sales"];
                decimal volume = Convert.ToDecimal(row["Volume"]);
                Guid productId = (Guid)row["ID_0600"];
                // The result is grouped under the parent distributor when there is one, otherwise
                // the direct distributor. An item matches only when its DistributorId is that
                // top-level id.
                Guid distributorId = (Guid)row["ID_5010"];
                // INFO1_5000 cannot be NULL here, because the equality filter in the query
                // excludes NULL codes.
                string distInstCode = (string)row["INFO1_5000"];

                var item = discount.Items.FirstOrDefault(i => i.Product.Id == productId && i.DistributorId == distributorId && i.DistributorInstitutionCode == distInstCode);
                if (item != null)
                {
                    item.Sales += sales;
                    item.Gross += volume;
                    item.SalesAveragePrice = item.Sales > 0 ? item.Gross / item.Sales : 0;
                }
            }
        }

        /// <summary>
        /// Returns null when there are no items, otherwise one entry per group. The default
        /// grouping is by sales code and top-level distributor; with groupByInstitutionId it is by
        /// institution id. The institution join is always present here, so sales whose institution
        /// has no match in T0012_INSTITUTION are left out.
        /// </summary>
        public List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(G2NDiscountDto discount, Guid? chainProfileId, bool groupByInstitutionId = false)
        {
            if (discount.Items == null || !discount.Items.Any())
            {
                return null;
            }

            // '{1}' > '2079-06-06' is a string comparison on the formatted end date. When it sorts
            // after that literal, the upper date bound is dropped. The default end of 2070-01-01
            // does not sort after it, so an open end still gets that bound.
            string sqlTemplate = @"select " + (!groupByInstitutionId ? "sd.INFO1_5000 as DistInstCode, ISNULL(parentd.ID_5010, d.ID_5010) as DistributorId" : "i.ID_0012") + @", sum(sd.COUNT_5000) as Sales, sum(sd.VOLUME_5000) as Volume
                    from T5000_SALESDATA sd
                    join T0600_PRODUCT p on p.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
                    join T0012_INSTITUTION i ON i.VDL_0012 = sd.VDL_0012_INSTITUTION
                    join T5010_DISTRIBUTOR d on d.ID_5000_DISTRIB = sd.DISTRIB_5000
                    left join T5010_DISTRIBUTOR parentd on parentd.ID_5010 = d.ID_5010_PARENT
                    where sd.DATE_5000 >= '{0}'  and ('{1}' > '2079-06-06' OR sd.DATE_5000 <= '{1}' )
	                    and ({2})
	                    and ({3})
                    group by " + (!groupByInstitutionId ? "sd.INFO1_5000, ISNULL(parentd.ID_5010, d.ID_5010)" : "i.ID_0012");

            // The product clause ORs one branch per item. Each branch narrows that product to the
            // item's own optional date range, inside the discount's range given by {0} and {1}.
            var query = string.Format(sqlTemplate,
                discount.ValidFrom.HasValue ? discount.ValidFrom.Value.ToString("yyyy-MM-dd") : "2000-01-01",
                discount.ValidTo.HasValue ? discount.ValidTo.Value.ToString("yyyy-MM-dd") : "2070-01-01",
                string.Join(" or ", discount.Items.Select(i => "(" + string.Format(" p.ID_0600 = '{0}'", i.Product.Id) + (i.ValidFrom.HasValue ? " and  sd.DATE_5000 >= '" + i.ValidFrom.Value.ToString("yyyy-MM-dd") + "'" : "") + (i.ValidTo.HasValue ? " and  sd.DATE_5000 <= '" + i.ValidTo.Value.ToString("yyyy-MM-dd") + "'" : "") + ")")),
                GrossToNetDaoHelper.BuildDistributorInstitutionWhereCondition(discount, chainProfileId));

            DataSet result = Dalnetix.Core.Dao.Hibernate.QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), query);
            List<DistributorCodeAndSalesDto> salesPerInst = new List<DistributorCodeAndSalesDto>();

            foreach (DataRow row in result.Tables[0].Rows)
            {
                // DistributorId and DistributorCode are filled only in code grouping, and a NULL
                // code becomes "". InstitutionId is filled only in institution grouping.
                DistributorCodeAndSalesDto salesData = new DistributorCodeAndSalesDto
                {
                    DistributorId = groupByInstitutionId ? null : (Guid)row["DistributorId"],
                    DistributorCode = !groupByInstitutionId && row["DistInstCode"].GetType() != typeof(DBNull) ? (string)row["DistInstCode"] : "",
                    Volume = Convert.ToDecimal(row["Volume"]),
                    InstitutionId = !groupByInstitutionId ? null : (Guid)row["ID_0012"],
                };
                salesPerInst.Add(salesData);
            }

            return salesPerInst;
        }

        /// <summary>
        /// Turns the value history of one dynamic field into validity intervals per institution
        /// VDL. Each change runs from its own date up to the owner's next change of the same field,
        /// found by OUTER APPLY TOP(1) in ascending order. For values X set at t1 and Y at t2, X
        /// covers t1..t2 and Y covers t2..DateTime.MaxValue. Institutions without a VDL are
        /// excluded.
        /// </summary>
        public List<ProfileHistoryVDLDto> LoadProfileHistory(Guid dfItemId)
        {
            var result = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format(@"
select VDL_0012, VALUE_0064, h.CHANGEDATE_0064  AS VALIDFROM_0064, VALTO.CHANGEDATE_0064 AS VALIDTO_0064
from vw_T0065_DFVALUEHISTORY h
OUTER APPLY ( SELECT TOP(1) CHANGEDATE_0064 FROM vw_T0065_DFVALUEHISTORY hh WHERE hh.ID_0001_OWNER = h.ID_0001_OWNER AND hh.ID_0061_DFITEM = h.ID_0061_DFITEM AND hh.CHANGEDATE_0064 > h.CHANGEDATE_0064 ORDER BY CHANGEDATE_0064) VALTO
JOIN vw_T0012_INSTITUTION i ON ID_0001_OWNER = ID_0012
WHERE
h.ID_0061_DFITEM = '{0}'
AND
i.VDL_0012 IS NOT NULL
ORDER BY
VDL_0012, h.CHANGEDATE_0064

", dfItemId));

            var list = new List<ProfileHistoryVDLDto>();
            foreach (DataRow row in result.Tables[0].Rows)
            {
                int vdl = (int)row["VDL_0012"];
                string value = row["VALUE_0064"].Equals(DBNull.Value) ? null : (string)row["VALUE_0064"];
                // A missing start becomes DateTime.MinValue and a missing end DateTime.MaxValue,
                // so callers can compare ranges without null checks. Dates are parsed back from
                // their string form in the current culture.
                DateTime validFrom = row["VALIDFROM_0064"].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(row["VALIDFROM_0064"].ToString());
                DateTime validTo = row["VALIDTO_0064"].Equals(DBNull.Value) ? DateTime.MaxValue : DateTime.Parse(row["VALIDTO_0064"].ToString());

                list.Add(new ProfileHistoryVDLDto { InstitutionVDL = vdl, ProfileValue = value, ValidFrom = validFrom, ValidTo = validTo });
            }

            return list;
        }

        /// <summary>
        /// An iterator, so nothing runs until the caller enumerates. Four batch queries then load
        /// the distributor/institution rows, items, boundaries and collisions for all discounts at
        /// once. Each DTO is assembled by scanning those tables for its own discount id. A null or
        /// empty list yields an empty sequence without querying.
        /// </summary>
        public IEnumerable<G2NDiscountDto> FastLoadDto(IList<G2NDiscount> list)
        {
            if (list == null || !list.Any())
            {
                yield break;
            }

            string discounts = string.Join(",", list.Select(d => $"'{d.Id}'"));
            DataTable discountOtherInstitututions = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format("select i.*, ii.VDL_0012 from vw_T0681_G2N_DISCOUNT_DISTRIB_INST i LEFT JOIN T0012_INSTITUTION ii ON i.ID_0012_INSTITUTION = ii.ID_0012 where ID_0680_G2N_DISCOUNT in ({0})", discounts)).Tables[0];
            DataTable discountItems = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format("select * from vw_T0685_G2N_DISCOUNT_ITEM where ID_0680_G2N_DISCOUNT in ({0})", discounts)).Tables[0];
            DataTable discountBoundaries = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format("select * from vw_T0683_G2N_DISCOUNT_BOUNDARIES where ID_0680_G2N_DISCOUNT in ({0})", discounts)).Tables[0];
            // Returns the live item ids, from the collision view, that belong to one of these
            // discounts. The EXISTS joins each collision's live item to the discount item view.
            DataTable discountCollisions = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format("select DISTINCT ID_0685_G2N_DISCOUNT_ITEM_LIVE from vw_T0687_G2N_DISCOUNT_COLLISION WHERE EXISTS (SELECT 1 FROM vw_T0685_G2N_DISCOUNT_ITEM where ID_0680_G2N_DISCOUNT in ({0}) AND ID_0685_G2N_DISCOUNT_ITEM_LIVE = ID_0685)", discounts)).Tables[0];

            var collisions = new List<Guid>();
            foreach (DataRow row in discountCollisions.Rows)
            {
                collisions.Add((Guid)row["ID_0685_G2N_DISCOUNT_ITEM_LIVE"]);
            }

            foreach (var item in list)
            {
                // Items, Boundaries and DistributorInstitutions from CreateDto are replaced by
                // lists built from the rows loaded above.
                var dto = item.CreateDto(false);
                dto.Items = new List<G2NDiscountItemDto>();

                foreach (DataRow row in discountItems.Rows)
                {
                    if (dto.Id != (Guid)row["ID_0680_G2N_DISCOUNT"])
                    {
                        continue;
                    }

                    var discountItem = new G2NDiscountItemDto();
                    populateItem(discountItem, row, discountItems);
                    // An item is marked as ending another item only when its discount has
                    // EndAllIntersectionsOnAction set and its id appears in the collision list.
                    discountItem.IsEndingOtherItem = item.EndAllIntersectionsOnAction && collisions.Contains(discountItem.Id);
                    dto.Items.Add(discountItem);
                }

                dto.Boundaries = new List<G2NDiscountBoundaryDto>();
                foreach (DataRow row in discountBoundaries.Rows)
                {
                    if (dto.Id != (Guid)row["ID_0680_G2N_DISCOUNT"])
                    {
                        continue;
                    }

                    var boundaryItem = new G2NDiscountBoundaryDto();

                    // Columns are mapped by name. DBNull values are skipped so DTO defaults stay,
                    // and unnamed columns are ignored.
                    foreach (DataColumn c in discountBoundaries.Columns)
                    {
                        if (row[c] == DBNull.Value)
                        {
                            continue;
                        }

                        switch (c.ColumnName)
                        {
                            case "ID_0683":
                                boundaryItem.Id = (Guid)row[c];
                                break;
                            case "MIN_PERCENTAGE_0683":
                                boundaryItem.MinPercentage = (decimal)row[c];
                                break;
                            case "MIN_AMOUNT_0683":
                                boundaryItem.MinAmount = (decimal)row[c];
                                break;
                            case "BONUS_0683":
                                boundaryItem.Bonus = (decimal)row[c];
                                break;
                        }
                    }

                    dto.Boundaries.Add(boundaryItem);
                }

                dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                foreach (DataRow row in discountOtherInstitututions.Rows)
                {
                    if (dto.Id != (Guid)row["ID_0680_G2N_DISCOUNT"])
                    {
                        continue;
                    }

                    var inst = new G2NDiscountDistribInstDto();

                    foreach (DataColumn c in discountOtherInstitututions.Columns)
                    {
                        if (row[c] == DBNull.Value)
                        {
                            continue;
                        }

                        switch (c.ColumnName)
                        {
                            case "ID_0681":
                                inst.Id = (Guid)row[c];
                                break;
                            case "ID_5010_DISTRIBUTOR":
                                inst.DistributorId = (Guid)row[c];
                                break;
                            case "DISTRIB_INST_CODE_0681":
                                inst.DistributorInstitutionCode = (string)row[c];
                                break;
                            case "ID_5010_DISTRIBUTOR_BILLTO":
                                inst.BillToDistributorId = (Guid)row[c];
                                break;
                            case "DISTRIB_INST_CODE_BILLTO_0681":
                                inst.BillToDistributorInstitutionCode = (string)row[c];
                                break;
                            case "DFITEM_VALUE_0064":
                                inst.DynFieldValue = (string)row[c];
                                break;
                            case "ID_0061_DFITEM":
                                inst.DynFieldId = (Guid)row[c];
                                break;
                            case "VALIDFROM_0681":
                                inst.ValidFrom = (DateTime?)row[c];
                                break;
                            case "VALIDTO_0681":
                                inst.ValidTo = (DateTime?)row[c];
                                break;
                            case "ID_0012_INSTITUTION":
                                inst.Institution = new InstitutionDto { Id = (Guid)row[c] };
                                break;
                            // Needs ID_0012_INSTITUTION to be handled before VDL_0012 so that
                            // Institution already exists. The select puts ii.VDL_0012 after i.*,
                            // and the left join makes VDL_0012 null whenever the institution id is
                            // null, so this case is skipped then.
                            case "VDL_0012":
                                inst.Institution.Vdl = (int)row[c];
                                break;
                        }
                    }

                    dto.DistributorInstitutions.Add(inst);
                }

                yield return dto;
            }
        }

        /// <summary>
        /// Column-to-property mapper shared by GetItems and FastLoadDto. A DBNull column is
        /// skipped, leaving the DTO default. Each cast unboxes directly, so the view column types
        /// must be exactly int, decimal, bool, Guid or DateTime as written, or an
        /// InvalidCastException is thrown.
        /// </summary>
        private void populateItem(G2NDiscountItemDto item, DataRow row, DataTable table)
        {
            foreach (DataColumn c in table.Columns)
            {
                if (row[c] == DBNull.Value)
                {
                    continue;
                }

                switch (c.ColumnName)
                {
                    case "ID_0685":
                        item.Id = (Guid)row[c];
                        break;
                    case "ID_0600_PRODUCT":
                        item.Product = new ProductDto((Guid)row[c]);
                        break;
                    case "ID_5010_DISTRIBUTOR":
                        item.DistributorId = (Guid)row[c];
                        break;
                    case "DISTRIB_INST_CODE_0685":
                        item.DistributorInstitutionCode = (string)row[c];
                        break;
                    case "LOWERED_PRICE_0685":
                        item.LoweredPrice = (decimal)row[c];
                        break;
                    case "FINANCIAL_BONUS_0685":
                        item.FinancialBonus = (decimal)row[c];
                        break;
                    case "MARKET_SHARE_0685":
                        item.MarketShare = (decimal)row[c];
                        break;
                    case "ESTIMATED_AMOUNT_0685":
                        item.EstimatedAmount = (int)row[c];
                        break;
                    case "AMOUNT_0685":
                        item.Amount = (int)row[c];
                        break;
                    case "NOTE_0685":
                        item.Note = (string)row[c];
                        break;
                    case "VALIDFROM_0685":
                        item.ValidFrom = (DateTime?)row[c];
                        break;
                    case "VALIDTO_0685":
                        item.ValidTo = (DateTime?)row[c];
                        break;
                    case "BONUS_ABSOLUT_0685":
                        item.BonusAbsolut = (decimal)row[c];
                        break;
                    case "SURCHARGE_0685":
                        item.DoplatekNadUhradu = (decimal)row[c];
                        break;
                    case "SURCHARGE_BONUS_0685":
                        item.BonusPriDoplatku = (decimal)row[c];
                        break;
                    case "CONCURENCY_NAME_0685":
                        item.ConcurencyName = (string)row[c];
                        break;
                    case "CONCURENCY_PRICE_0685":
                        item.ConcurencyPrice = (decimal)row[c];
                        break;
                    case "TENDER_IS_APPLICABLE_0685":
                        item.IsTenderApplicable = (bool)row[c];
                        break;
                    case "AUCTION_PRICE_0685":
                        item.AuctionPrice = (decimal)row[c];
                        break;
                }
            }
        }

        /// <summary>
        /// Lazily streams sold counts per approved distributor-institution code and product. Only
        /// sales whose code row is valid on the sale date are included. The reader opens on the
        /// first MoveNext and is disposed when enumeration ends or the enumerator is disposed, so
        /// the caller must enumerate while the session is usable. Dates are bound as parameters
        /// rather than formatted.
        /// </summary>
        public IEnumerable<SalesDataAmount> GetSaleCounts(DateTime from, DateTime to)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(QueryHelper.CreateParameter("@DATE_FROM", SqlDbType.Date, from));
            parameters.Add(QueryHelper.CreateParameter("@DATE_TO", SqlDbType.Date, to));

            var query = @"
                SELECT 
					dic.ID_5010_DISTRIBUTOR, dic.CUSTOMER_CODE_5011, pr.ID_0600
					 , SUM(sd.COUNT_5000) AS COUNT_5000
				FROM 
					T5000_SALESDATA sd 
					JOIN vw_T5010_DISTRIBUTOR d ON d.ID_5000_DISTRIB = DISTRIB_5000
					JOIN vw_T5011_DISTRIB_INST_CODE dic ON dic.ID_5010_DISTRIBUTOR = d.ID_5010 
											   AND dic.CUSTOMER_CODE_5011 = sd.INFO1_5000
											   AND dbo.fn_IsDateValidInclusive(sd.DATE_5000, dic.VALIDFROM_5011, dic.VALIDTO_5011) = 1
											   AND dic.APPROVED_5011 = 1
					LEFT JOIN vw_T0600_PRODUCT pr ON pr.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
				WHERE
					DATE_5000 >= @DATE_FROM
					AND DATE_5000 <= @DATE_TO
				GROUP BY
					dic.ID_5010_DISTRIBUTOR, dic.CUSTOMER_CODE_5011, pr.ID_0600
				";
            using (var reader = QueryHelper.ExecuteReader(this.DoGetSession(true), query, parameters))
            {
                while (reader.Read())
                {
                    // The product join is a left join, so sales with no product record arrive with
                    // a NULL id and are skipped here.
                    if (reader["ID_0600"] is DBNull)
                    {
                        continue;
                    }

                    SalesDataAmount sales = new SalesDataAmount();
                    sales.IdDistributor = (Guid)reader["ID_5010_DISTRIBUTOR"];
                    sales.CustomerCode = (string)reader["CUSTOMER_CODE_5011"];
                    sales.IdProduct = (Guid)reader["ID_0600"];
                    sales.SoldAmount = (int)reader["COUNT_5000"];

                    yield return sales;
                }
            }
        }

        /// <summary>
        /// Runs the caller's SQL as given. The result must have columns ID_0680, NAME_0680,
        /// ID_0600_PRODUCT, DISTRIB_INST_CODE_0681, ID_5010_DISTRIBUTOR, G2N and SALES, with the
        /// rows of each discount next to each other. A new DTO starts whenever the id differs from
        /// the previous row, so a discount whose rows are split gets a second DTO.
        /// </summary>
        public List<G2NDiscountDto> GetUnassessedDiscounts(string sql)
        {            
            var data = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), sql);

            var result = new List<G2NDiscountDto>();
            G2NDiscountDto discount = null;
            foreach (DataRow row in data.Tables[0].Rows)
            {
                if (discount == null || discount.Id != (Guid)row["ID_0680"])
                {
                    discount = new G2NDiscountDto
                    {
                        Id = (Guid)row["ID_0680"],
                        DistributorInstitutions = new List<G2NDiscountDistribInstDto>(),
                        Items = new List<G2NDiscountItemDto>(),
                        Name = (string)row["NAME_0680"],
                    };
                }

                // Each product is added once per discount, as an item with BonusAbsolut 0.
                // Distributor/institution rows are deduplicated below by the pair of code and
                // distributor id.
                if (discount.Items.All(x => x.Product.Id != (Guid)row["ID_0600_PRODUCT"]))
                {
                    discount.Items.Add(new G2NDiscountItemDto
                    {
                        Product = Products.ET[(Guid)row["ID_0600_PRODUCT"]],
                        BonusAbsolut = 0,
                    });
                }

                if (!discount.DistributorInstitutions.Any(x => x.DistributorInstitutionCode == (string)row["DISTRIB_INST_CODE_0681"] && x.DistributorId == (Guid)row["ID_5010_DISTRIBUTOR"]))
                {
                    discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto
                    {
                        DistributorInstitutionCode = (string)row["DISTRIB_INST_CODE_0681"],
                        DistributorId = (Guid)row["ID_5010_DISTRIBUTOR"],
                    });
                }

                // G2N and SALES are summed over all rows of the discount. They are parsed from
                // text with NumberStyles.Any in the current culture, so rows of 10, 5 and 2.5 give
                // 17.5.
                discount.GrossToNetEstimate += decimal.Parse(row["G2N"].ToString(), NumberStyles.Any);
                discount.Bruto += decimal.Parse(row["SALES"].ToString(), NumberStyles.Any);

                // Keeps the current DTO from being added once for every one of its rows.
                if (!result.Contains(discount))
                {
                    result.Add(discount);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the minimum, maximum and average lowered price per product, over items with a
        /// positive lowered price in discounts of the given states and types. Products without such
        /// items get no dictionary entry. All three lists must be non-empty to avoid an empty IN
        /// clause.
        /// </summary>
        public Dictionary<Guid, MinMaxAvgDto> SearchMinMaxAvg(List<Guid> stateIds, List<Guid> typeIds, List<Guid> productIds)
        {
            var rows = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format(@"
                    select
                        i.ID_0600_PRODUCT,
                        MIN(i.LOWERED_PRICE_0685) AS [MIN],
                        MAX(i.LOWERED_PRICE_0685) AS [MAX],
                        AVG(i.LOWERED_PRICE_0685) AS [AVG]
                    from
                        vw_T0685_G2N_DISCOUNT_ITEM i
                        JOIN vw_T0680_G2N_DISCOUNT d ON i.ID_0680_G2N_DISCOUNT = d.ID_0680
                    WHERE
                        i.LOWERED_PRICE_0685 > 0
                        AND d.ID_0023_STATE IN ({0})
                        AND d.ID_0023_TYPE IN ({1})
                        AND i.ID_0600_PRODUCT IN ({2})
                    GROUP BY
                        i.ID_0600_PRODUCT
                ", string.Join(",", stateIds.Select(i => $"'{i}'"))
                , string.Join(",", typeIds.Select(i => $"'{i}'"))
                , string.Join(",", productIds.Select(i => $"'{i}'")))).Tables[0];

            Dictionary<Guid, MinMaxAvgDto> result = new Dictionary<Guid, MinMaxAvgDto>();
            foreach(DataRow row in rows.Rows)
            {
                var item = new MinMaxAvgDto();
                item.Min = (decimal)row["MIN"];
                item.Max = (decimal)row["MAX"];
                item.Avg = (decimal)row["AVG"];

                result.Add((Guid)row["ID_0600_PRODUCT"], item);
            }

            return result;
        }

        /// <summary>
        /// Returns discounts that are currently in one of the states and have any state-log entry
        /// into one of those states older than ageInDays whole days. With 30 days, an entry 31 days
        /// ago gives a date plus 30 of yesterday, which is before today, so it is included. An
        /// entry exactly 30 days ago equals today and is left out.
        /// </summary>
        public List<Guid> SearchDiscountsByStateHistory(List<Guid> states, List<Guid> types, int ageInDays)
        {
            var rows = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format(@"
                    select
                        d.ID_0680
                    from
                        vw_T0680_G2N_DISCOUNT d

                    WHERE
                        d.ID_0023_TYPE IN ({0})
                        AND
                        d.ID_0023_STATE IN ({1})
                        AND
                        EXISTS(select 1
                               from vw_T0682_G2N_DISCOUNT_STATELOG sl
                               WHERE sl.ID_0680_G2N_DISCOUNT = d.ID_0680
                                 AND sl.ID_0023_STATE IN ({1})
                                 AND DATEADD(day, {2}, CAST(sl.DATE_0682 as date)) < CAST(CURRENT_TIMESTAMP as date)
                            )
                ", string.Join(",", types.Select(i => $"'{i}'"))
                , string.Join(",", states.Select(i => $"'{i}'"))
                , ageInDays)).Tables[0];

            List<Guid> result = new List<Guid>();
            foreach (DataRow row in rows.Rows)
            {
                result.Add((Guid)row["ID_0680"]);
            }

            return result;
        }

        /// <summary>
        /// Matches discounts whose ValidTo falls on the same calendar day as validTo; the time of
        /// day is ignored on both sides. Discounts with a null ValidTo never match.
        /// </summary>
        public List<Guid> SearchDiscountsByValidTo(List<Guid> states, List<Guid> types, DateTime validTo)
        {
            var rows = QueryHelper.ExecuteNativeQuery(this.DoGetSession(true), string.Format(@"
                    select
                        d.ID_0680
                    from
                        vw_T0680_G2N_DISCOUNT d

                    WHERE
                        d.ID_0023_TYPE IN ({0})
                        AND
                        d.ID_0023_STATE IN ({1})
                        AND
                        CAST(d.VALIDTO_0680 as date) = '{2}'

                ", string.Join(",", types.Select(i => $"'{i}'"))
                , string.Join(",", states.Select(i => $"'{i}'"))
                , validTo.ToString("yyyy-MM-dd"))).Tables[0];

            List<Guid> result = new List<Guid>();
            foreach (DataRow row in rows.Rows)
            {
                result.Add((Guid)row["ID_0680"]);
            }

            return result;
        }
    }
}
