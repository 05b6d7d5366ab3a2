/*
 * Reads and aggregates order instances (ToInstance) and related rows through NHibernate. Most
 * methods build an ICriteria on a session from DoGetSession(true), add restrictions, then list
 * entities or projected columns. SearchWithPaging is the filtered, sorted and paged search, while
 * the smaller lookups return emails, names, codes or ids taken from the newest matching orders.
 * SumAmountByProducts, GenerateDummySalesData and GetHistory bypass criteria and run raw SQL or
 * stored procedures. The class keeps no fields, so each call builds its query from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
 

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToInstanceDao : HibernateDao<ToInstance>, IToInstanceDao
    {
        /// <summary>
        /// Every filter is optional and is added only when its argument is set or non-empty, and
        /// all added filters are combined with AND. Only active orders are searched. The ordering
        /// and page are applied last by the base GetPagedData.
        /// </summary>
        public PagedDataDto<ToInstance> SearchWithPaging(Guid? targetid, DateTime? datefrom, DateTime? dateto, List<Guid> owners, IList<Guid> states, Guid? parentId, string distributorOrderNumber, Guid? distributorId, List<Guid> distributors, List<Guid> templates, List<Guid> orderIds, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection,
                                                     bool parentsOnly = false, IList<Guid> products = null, string orderNumber = null, List<Guid> filterByTags = null)
        {

            var criteria = DoGetSession(true).CreateCriteria<ToInstance>();

            criteria.Add(Restrictions.Where<ToInstance>((x) => x.Flag == ObjectState.Active));
            
            if (targetid != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.Institution.Id == targetid.Value));
            }
            if (datefrom != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>((x) => x.Date >= datefrom.Value));
            }
            if (dateto != null)
            {
                // The end date is inclusive by a whole day. For a dateto at midnight of a day,
                // orders at any time on that day still pass, because the bound is midnight of the
                // next day.
                criteria.Add(Restrictions.Where<ToInstance>((x) => x.Date < dateto.Value.AddDays(1)));
            }
            if (!String.IsNullOrEmpty(orderNumber))
            {
                // This is a substring match, so "12" matches both "A123" and "912".
                criteria.Add(Restrictions.Like(Projections.Property("OrderNumber"), "%" + orderNumber + "%"));
            }
            if (orderIds != null && orderIds.Any())
            {
                criteria.Add(Restrictions.In("Id", orderIds));
            }
            if (owners != null && owners.Count > 0)
            {
                // A single owner becomes an equality test, and two or more become an IN list.
                if (owners.Count == 1)
                    criteria.Add(Restrictions.Where<ToInstance>((x) => x.Owner.Id == owners[0]));
                else
                    criteria.Add(Restrictions.In("Owner.Id", owners));
            }
            if (states != null && states.Count > 0)
            {
                if (states.Count == 1)
                    criteria.Add(Restrictions.Where<ToInstance>((x) => x.State.Id == states[0]));
                else
                    criteria.Add(Restrictions.In("State.Id", states.ToArray()));
            }

            // A given parentId takes precedence, so parentsOnly is ignored whenever a parent is
            // named.
            if (parentId != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.ParentOrder.Id == parentId.Value));
            }
            else if (parentsOnly)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.ParentOrder == null));
            }

            if (distributorId != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.Distributor.Id == distributorId.Value));
            }

            if (!string.IsNullOrEmpty(distributorOrderNumber))
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.DistributorOrderNumber == distributorOrderNumber));
            }

            if (distributors != null && distributors.Count > 0)
            {
                criteria.Add(Restrictions.On<ToInstance>(x => x.Distributor.Id).IsIn(distributors.ToArray()));
            }

            if (templates != null && templates.Count > 0)
            {
                criteria.Add(Restrictions.On<ToInstance>(x => x.ToTemplate.Id).IsIn(templates.ToArray()));
            }

            if (products != null && products.Count > 0)
            {
                // The subquery selects orders that own at least one active value line for any of
                // the listed products, so an order matches if it contains any one of them.
                var toValues = DetachedCriteria.For<ToValue>();

                toValues.Add(Restrictions.Eq("Flag", ObjectState.Active));
                toValues.Add(Restrictions.In("Product.Id", products.ToList()));

                toValues.SetProjection(Projections.Property<ToValue>(x => x.ToInstance));

                criteria.Add(Subqueries.PropertyIn("Values", toValues));
            }

            // ADDRESS
            if (filterByTags != null)
            {
                // These inner joins are added whenever filterByTags is non-null, even when it is
                // empty, so orders without an institution or an address are then dropped. The
                // fetches use JoinOnly, so the joined rows serve only as filters and are not
                // loaded.
                criteria.CreateAlias("Institution", "inst", NHibernate.SqlCommand.JoinType.InnerJoin);
                criteria.CreateAlias("inst.Address", "adr", NHibernate.SqlCommand.JoinType.InnerJoin);
                criteria.Fetch(NHibernate.SelectMode.JoinOnly, "Institution");
                criteria.Fetch(NHibernate.SelectMode.JoinOnly, "Institution.Address");
                // The tag condition is built on the address through the "adr" alias created above.
                criteria.AddressTagsExists("adr.Id", filterByTags);
            }

            SortingInfoDto sorting = new SortingInfoDto(sortingColumn, sortingDirection);
            PagingInfoDto paging = new PagingInfoDto { PageIndex = pageindex, PageSize = pagesize };

            return GetPagedData(paging, sorting, ref criteria, ref criteria);
        }

        /// <summary>
        /// Returns each distinct non-null email of the distributor's orders, produced by grouping
        /// on Email. No active-flag filter is applied here.
        /// </summary>
        public IList<string> GetDistribEmails(Guid distribId)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<ToInstance>();

            criteria.Add(Restrictions.Where<ToInstance>(x => x.Distributor.Id == distribId && x.Email != null));

            var groupPropertyExpression = Projections.GroupProperty(Projections.Property("Email"));

            ProjectionList projectionList = Projections.ProjectionList();
            projectionList.Add(groupPropertyExpression);
            criteria.SetProjection(projectionList);

            return criteria.List<string>();
        }

        /// <summary>
        /// The result holds at most one name: the pharmacist of the institution's newest order that
        /// has one, optionally limited to orders after date.
        /// </summary>
        public IList<string> GetPharmacists(Guid institutionId, DateTime? date)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<ToInstance>();

            if (date != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.Date > date.Value));
            }

            criteria.Add(Restrictions.Where<ToInstance>(x => x.Institution.Id == institutionId && x.PharmacistName != null));
            criteria.AddOrder(Order.Desc("Date"));

            criteria.SetFirstResult(0).SetMaxResults(1);

            var groupPropertyExpression = Projections.Property("PharmacistName");

            ProjectionList projectionList = Projections.ProjectionList();
            projectionList.Add(groupPropertyExpression);
            criteria.SetProjection(projectionList);
            
            return criteria.List<string>();
        }

        /// <summary>
        /// Returns the institution's distributor codes ordered by their most recent use. Each code
        /// is listed once.
        /// </summary>
        public IList<string> GetCustomerCodes(Guid? distribId, Guid institutionId, DateTime? date, IList<Guid> orderStateIds = null)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<ToInstance>();

            criteria.Add(Restrictions.Where<ToInstance>(x => x.Institution.Id == institutionId && x.InstDistribCode != null));

            if (distribId != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.Distributor.Id == distribId));
            }

            if (date != null)
            {
                criteria.Add(Restrictions.Where<ToInstance>(x => x.Date > date.Value));
            }

            if (orderStateIds != null && orderStateIds.Any())
            {
                criteria.Add(Restrictions.In("State.Id", orderStateIds.ToArray()));
            }

            criteria.AddOrder(Order.Desc("Date"));

            // Grouping on both code and date yields one row per code and date, and each row
            // arrives as an object array.
            var groupPropertyCode = Projections.GroupProperty(Projections.Property("InstDistribCode"));
            var groupPropertyDate = Projections.GroupProperty(Projections.Property("Date"));

            ProjectionList projectionList = Projections.ProjectionList();
            projectionList.Add(groupPropertyCode);
            projectionList.Add(groupPropertyDate);
            criteria.SetProjection(projectionList);
            

            var list = criteria.List();

            List<string> returnList = new List<string>();

            // Duplicates are removed in list order, so each code keeps its newest position. For
            // example, rows (A, day3), (B, day2) and (A, day1) give [A, B].
            foreach (System.Array item in list)
            {
                string code = item.GetValue(0).ToString();

                if (!returnList.Contains(code))
                    returnList.Add(code);
            }

            return returnList;
        }

        /// <summary>
        /// Returns the active direct children of the given order. Children of those children are
        /// not included.
        /// </summary>
        public IList<ToInstance> FindChilds(Guid id)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<ToInstance>();

            crit.Add(Restrictions.Where<ToInstance>(x => x.ParentOrder.Id == id)); 
            crit.Add(Restrictions.Where<ToInstance>(x => x.Flag == ObjectState.Active));
            
            return crit.List<ToInstance>();
        }

        /// <summary>
        /// Returns distinct non-empty distributor order numbers for one distributor. When
        /// maxNumberLength is set, only numbers up to that length are returned. For example, with a
        /// maxNumberLength of 3, "123" is kept and "1234" is not.
        /// </summary>
        public IList<string> GetDistinctDistributorOrderNumbers(Guid distributorId, int? maxNumberLength)
        {
            var criteria = DoGetSession(true).CreateCriteria<ToInstance>();
            criteria.Add(Restrictions.IsNotNull("DistributorOrderNumber"));
            criteria.Add(Restrictions.Where<ToInstance>(i => i.Distributor.Id == distributorId &&
                                                                    i.DistributorOrderNumber != string.Empty));

            if (maxNumberLength.HasValue)
            {
                criteria.Add(Restrictions.Le(Projections.SqlFunction("length", NHibernateUtil.String,
                    Projections.Property("DistributorOrderNumber")), maxNumberLength.Value));
            }

            criteria.SetProjection(Projections.Distinct(Projections.Property("DistributorOrderNumber")));
            return criteria.List<string>();
        }

        public long GetMaxIntegerDistributionOrderNumber()
        {
            var session = DoGetSession(true);
            // The named query is defined outside this class, and UniqueResult expects it to yield
            // one long value.
            return session.GetNamedQuery("GetMaxIntegerDistributionOrderNumber").UniqueResult<long>();
        }

        /// <summary>
        /// Matches only active orders by exact number. The constant projection and the one-row
        /// limit keep the query from loading an entity.
        /// </summary>
        public bool Exists(string orderNumber)
        {
            var criteria = DoGetSession(true).CreateCriteria<ToInstance>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Eq(Projections.Property("OrderNumber"), orderNumber));
            criteria.SetMaxResults(1);
            criteria.SetProjection(Projections.Constant(1));

            return criteria.List().Count > 0;
        }

        public IList<ToInstance> GetOrdersByOrderNumber(string orderNumber)
        {
            var criteria = DoGetSession(true).CreateCriteria<ToInstance>();
            criteria.AddActiveFlag();
            // Unlike Exists, this is a substring match, so it can return several orders.
            criteria.Add(Restrictions.Like(Projections.Property("OrderNumber"), "%" + orderNumber + "%"));

            return criteria.List<ToInstance>();
        }

        public IList<ToInstance> GetOrdersByDistributorOrderNumber(string distributorOrderNumber)
        {
            var criteria = DoGetSession(true).CreateCriteria<ToInstance>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Eq(Projections.Property("DistributorOrderNumber"), distributorOrderNumber));

            return criteria.List<ToInstance>();
        }

        /// <summary>
        /// Totals ordered amounts per product for orders that are in one of the required current
        /// states, use one of the templates, and have an institution address in one of the geo
        /// units. An order also needs a state history entry for stateFromId dated after dateFrom.
        /// The product comes from the value line, or from its template item when the line has none.
        /// The amount is VALUE plus PIECES2, with a missing PIECES2 counted as 0.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public Dictionary<Guid, int> SumAmountByProducts(DateTime dateFrom,
                Guid stateFromId, List<Guid> requiredCurrentStateIds,
                List<Guid> templateIds, List<Guid> geoUnitIds)
        {
            string query = @"select isnull(v.ID_0600_PRODUCT, toi.ID_0600_PRODUCT) as ProductId, sum(v.VALUE_0653 + isnull(v.PIECES2_0653, 0)) as Amount
from vw_T0651_TOINSTANCE i
join vw_T0653_TOVALUE v on v.ID_0651_TOINSTANCE = i.ID_0651
join vw_T0012_INSTITUTION inst on inst.ID_0012 = i.ID_0012_INSTITUTION
join vw_T0011_ADDRESS adr on adr.ID_0011 = inst.ID_0011_ADDRESS
left join vw_T0652_TOITEM toi on toi.ID_0652 = v.ID_0652_TOITEM
where i.ID_0650_TOTEMPLATE in ({0})
	and i.ID_0023_STATE in ({1})
    and adr.ID_0110_GEOUNIT in ({4})
	and exists(select 1
		from vw_T0654_TOINSTANCESTATE s
		where s.ID_0651_TOINSTANCE = i.ID_0651
			and s.DATE_0654 > {2}
			and s.ID_0023_STATE = {3})
group by isnull(v.ID_0600_PRODUCT, toi.ID_0600_PRODUCT)";

            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            // Adds one SqlParameter per id and returns their names joined by commas, so that ids
            // are never inlined as text. For example, two template ids give
            // "@template0,@template1". Each list needs at least one id, since an empty list leaves
            // an empty IN list.
            Func<string, List<Guid>, string> addIdParams = (prefix, ids) => string.Join(",", ids.Select((id, index) =>
            {
                var name = "@" + prefix + index;
                parameters.Add(new Microsoft.Data.SqlClient.SqlParameter(name, id));
                return name;
            }));

            // The placeholder numbers follow the argument order here: {2} and {3} receive the
            // fixed parameter names, and {4} receives the geo units.
            var queryFormatted = string.Format(query,
                                    addIdParams("template", templateIds),
                                    addIdParams("state", requiredCurrentStateIds), "@dateFrom", "@stateFromId",
                                    addIdParams("geoUnit", geoUnitIds));

            // The seconds and sub-seconds are cut off, so 10:15:42.5 becomes 10:15:00 and the
            // comparison works at whole-minute precision.
            parameters.Add(new Microsoft.Data.SqlClient.SqlParameter("@dateFrom", dateFrom.AddTicks(-(dateFrom.Ticks % TimeSpan.TicksPerMinute))));
            parameters.Add(new Microsoft.Data.SqlClient.SqlParameter("@stateFromId", stateFromId));

            var result = new Dictionary<Guid, int>();
            using (var reader = QueryHelper.ExecuteReader(DoGetSession(true), queryFormatted, parameters))
            {
                while (reader.Read())
                {
                    // Grouping by product makes each ProductId appear once, so Add never meets a
                    // duplicate key. The sum is narrowed to an int.
                    result.Add((Guid)reader["ProductId"], Convert.ToInt32(reader["Amount"]));
                }
            }

            return result;
        }

        [Spring.Transaction.Interceptor.Transaction]
        public void GenerateDummySalesData(List<Guid> ids)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            // All ids travel to the stored procedure in one array parameter, which is built by
            // QueryHelper.
            QueryHelper.AddIdArrayParam(parameters, "@IDs", ids);
            
            ExecuteNativeQuery("proc_T0651_TOINSTANCE_generateDummySales", parameters);
        }

        /// <summary>
        /// Returns the same kind of distinct email list as GetDistribEmails, here through a
        /// DISTINCT projection instead of grouping.
        /// </summary>
        public IList<string> GetDistributorEmails(Guid distributorId)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<ToInstance>();

            criteria.Add(Restrictions.Where<ToInstance>(x => x.Distributor.Id == distributorId && x.Email != null));

            ProjectionList projectionList = Projections.ProjectionList();
            projectionList.Add(Projections.Distinct(Projections.Property("Email")));
            criteria.SetProjection(projectionList);

            return criteria.List<string>();
        }

        /// <summary>
        /// Returns the order's active state entries, newest first.
        /// </summary>
        public IList<ToInstanceState> GetInstanceStates(Guid orderId)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<ToInstanceState>();

            criteria.AddActiveFlag();

            criteria.Add(Restrictions.Where<ToInstanceState>(x => x.ToInstance.Id == orderId));

            criteria.AddOrder(Order.Desc("Date"));

            return criteria.List<ToInstanceState>();
        }

        public async System.Threading.Tasks.Task<System.Collections.Generic.IList<ToChangeLog>> GetHistory(Guid orderId, System.Threading.CancellationToken ct)
        {
           // The stored procedure takes the order id as its single positional parameter, and its
           // rows are mapped onto ToChangeLog entities. ConfigureAwait(false) lets the method
           // resume without the caller's context.
           var result = await Session.CreateSQLQuery("exec proc_T0651_TOINSTANCE_history ?")
                .AddEntity(typeof(ToChangeLog))
                .SetGuid(0, orderId)
                .ListAsync<ToChangeLog>(ct)
                .ConfigureAwait(false);

            return result;
        }


        /// <summary>
        /// Returns the distributor id of the institution's newest active order. The result is null
        /// when the institution has no active order.
        /// </summary>
        public Guid? GetLastUsedDistributor(Guid institutionId)
        {
            ICriteria criteria = this.DoGetSession(true).CreateCriteria<ToInstance>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<ToInstance>(x => x.Institution.Id == institutionId));
            criteria.AddOrder(Order.Desc("Date"));

            ProjectionList projectionList = Projections.ProjectionList();
            projectionList.Add(Projections.Property("Distributor.Id"));
            criteria.SetProjection(projectionList);

            criteria.SetFirstResult(0).SetMaxResults(1);
            return criteria.List<Guid?>().FirstOrDefault();
        }
    }
}
