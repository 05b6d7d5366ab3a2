/*
 * Loads DfItem rows and their DfValueHistory entries through NHibernate criteria on the session
 * from DoGetSession(true). Both FindByGroups overloads build a DfItem criteria and pass it to
 * CreateFindByGroupsRestrictions for the shared filters. They then add their own filters, run the
 * query, and filter in memory by group when more than 2000 group ids were passed. The 2000 is
 * passed in as grpCountHibernateLimit and is also written into each caller's later check, so all
 * of these must change together. LoadHistory and FinByKey build their own short criteria with the
 * active flag.
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.SqlCommand;
    using Spring.Transaction.Interceptor;

    public class DfItemDao : HibernateDao<DfItem>, IDfItemDao
    {
        /// <summary>
        /// Finds the profile items by groups.
        /// </summary>
        /// <param name="grps">The grps.</param>
        /// <param name="date">The date.</param>
        /// <param name="allowedkeys">The allowedkeys.</param>
        /// <param name="allowedgroupkeys">The allowedgroupkeys.</param>
        /// <param name="productid">The product id.</param>
        [Transaction(ReadOnly = true)]
        public IList<DfItem> FindByGroups(IList<Guid> grps, DateTime? date = null, IList<string> allowedkeys = null, IList<string> allowedgroupkeys=null, Guid? productid = null, string collate = null, IList<string> filteredkeys = null)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<DfItem>();
            // The limit passed here must equal the 2000 in the check below; above it no Id
            // restriction is added, so the query returns items of every group that pass the other
            // filters.
            CreateFindByGroupsRestrictions(grps, date, allowedkeys, allowedgroupkeys, productid, collate, filteredkeys, 2000, criteria);

            var result = criteria.List<DfItem>();

            // no posibility to query in many id's (error : too many parameters)
            if (grps != null && grps.Count > 2000) {
                // Example: with 2500 ids the query returns items of all groups, and only those
                // whose DfGroup.Id is in grps are kept; Contains on an IList is a linear scan for
                // each item.
                result = result.Where(i => grps.Contains(i.DfGroup.Id)).ToList();
            }

            return result;
        }

        /// <summary>
        /// Adds every filter to the given criteria, and all Add calls are combined with AND. A null
        /// grps means no group filter, and a null date skips every validity check.
        /// </summary>
        private static void CreateFindByGroupsRestrictions(IList<Guid> grps, DateTime? date, IList<string> allowedkeys,
            IList<string> allowedgroupkeys, Guid? productid, string collate, IList<string> filteredkeys, int grpCountHibernateLimit,
            ICriteria criteria)
        {
            criteria.AddActiveFlag();
            // Inner join to the item's group, so items without a DfGroup never match; group-level
            // restrictions are added to this sub-criteria and not to the root.
            ICriteria dfgroup = criteria.CreateCriteria("DfGroup");
            if (grps != null && grps.Count <= grpCountHibernateLimit)
            {
                dfgroup.Add(Restrictions.In("Id", grps.ToArray()));
            }

            if (allowedkeys != null) {
                // Each key adds its own Like, so an item must contain every allowed key and not
                // just one of them; e.g. keys ab and cd together match only keys holding both
                // substrings.
                foreach (string key in allowedkeys) {
                    criteria.Add(QueryHelper.Like(new List<string> {"Key"}, key, MatchMode.Anywhere, collate));
                }
            }

            if (filteredkeys != null) {
                // Each filtered key adds its own NotLike, so an item whose Key contains any one of
                // them is excluded.
                foreach (string key in filteredkeys) {
                    criteria.Add(QueryHelper.NotLike(new List<string>{"Key"}, key, MatchMode.Anywhere, collate));
                }
            }

            if (allowedgroupkeys != null) {
                // NOTE: since the dfgroupkey is its parent, no joins are needed since the key is joined already (filtering
                // to deeper levels all get filtered through the parent)
                foreach (string key in allowedgroupkeys) {
                    dfgroup.Add(QueryHelper.Like(new List<string> {"Key"}, key, MatchMode.Anywhere, collate));
                }
            }

            if (productid.HasValue)
            {
                // Exact match on the item's ProductId; a null productid leaves products
                // unfiltered.
                criteria.Add(Restrictions.Eq("ProductId", productid.Value));
            }

            if (date != null)
            {
                // The period is optional: an item without a period passes, one with a period only
                // when that period covers the date.
                criteria.CreateCriteria("Period", "p", JoinType.LeftOuterJoin);
                criteria.Add(Restrictions.Or(Restrictions.IsNull("Period"), Restrictions.And(Restrictions.Le("p.DateFrom", date.Value), Restrictions.Ge("p.DateTo", date.Value))));
                // Item validity uses inclusive bounds and treats a null end as open; e.g.
                // ValidFrom set and ValidTo null passes for any date on or after ValidFrom.
                criteria.Add(Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date.Value), Restrictions.IsNull("ValidFrom")), Restrictions.Or(Restrictions.Ge("ValidTo", date.Value), Restrictions.IsNull("ValidTo"))));

                // The same inclusive, null-open window is required of the group itself.
                dfgroup.Add(Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date.Value), Restrictions.IsNull("ValidFrom")), Restrictions.Or(Restrictions.Ge("ValidTo", date.Value), Restrictions.IsNull("ValidTo"))));

                // Left join to the parent group so groups without a parent are kept: the IsNull on
                // the parent Id lets them pass, otherwise the parent must also be valid on the
                // date. Only one level up is joined.
                var subCrit = dfgroup.CreateCriteria("ParentGroup", "pg", JoinType.LeftOuterJoin);
                subCrit.Add(
                    Restrictions.Or(
                        Restrictions.IsNull("Id"),
                        Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date.Value), Restrictions.IsNull("ValidFrom")), Restrictions.Or(Restrictions.Ge("ValidTo", date.Value), Restrictions.IsNull("ValidTo")))
                        ));
            }
        }

        /// <summary>
        /// Lods the history.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="since">The since.</param>
        public IList<DfValueHistory> LoadHistory(IList<Guid> items, DateTime since)
        {
            // Changedate is inclusive at since; a null or empty items list returns the history of
            // every item since that date.
            var criteria = this.DoGetSession(true).CreateCriteria<DfValueHistory>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Ge("Changedate", since));
            if (items != null && items.Any())
            {
                criteria.Add(Restrictions.In("DfItem.Id", items.ToArray()));
            }
            return criteria.List<DfValueHistory>();
        }

        /// <summary>
        /// Same filtering and the same 2000-id handling as the other overload, plus an exact
        /// Predecessor match when predecessorid is given.
        /// </summary>
        public IList<DfItem> FindByGroups(IList<Guid> grps, DateTime? date, IList<string> allowedkeys, IList<string> allowedgroupkeys, Guid? productid, Guid? predecessorid, string collate, IList<string> filteredkeys)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<DfItem>();
            CreateFindByGroupsRestrictions(grps, date, allowedkeys, allowedgroupkeys, productid, collate, filteredkeys, 2000, criteria);

            if (predecessorid != null)
            {
                criteria.Add(Restrictions.Eq("Predecessor", predecessorid));
            }

            var result = criteria.List<DfItem>();

            // no posibility to query in many id's (error : too many parameters)
            if (grps != null && grps.Count > 2000) {
                result = result.Where(i => grps.Contains(i.DfGroup.Id)).ToList();
            }
            return result;
        }

        /// <summary>
        /// Exact Key equality, unlike the substring matching in FindByGroups; several active items
        /// sharing one key are all returned.
        /// </summary>
        public IList<DfItem> FinByKey(string key)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<DfItem>();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Eq("Key", key));
            return criteria.List<DfItem>();
        }
    }
}
