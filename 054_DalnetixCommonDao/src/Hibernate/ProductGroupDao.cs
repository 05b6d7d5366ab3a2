/*
 * Reads product groups and their items, using raw SQL over database views for the ID-only lookups
 * and NHibernate criteria for the entity lists. The SQL methods bind parameters by position, so
 * the order of the Set calls must follow the order of the ? placeholders as the query text is
 * built up. Where a collection join repeats the parent row, the criteria methods apply a
 * distinct-root transformer. Every query takes its session from the inherited DoGetSession(true).
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.SqlCommand;
    using NHibernate.Transform;
    using Spring.Transaction.Interceptor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ProductGroupDao : HibernateDao<ProductGroup> ,IProductGroupDao
    {
        [Transaction(ReadOnly = true)]
        public IList<Guid> FindByDFItem(string itemkey, string grpkey, Guid periodid)
        {
            // Items are joined to their group, and through the shared product ID to product-group
            // rows. Both keys are matched with LIKE, so callers may pass SQL wildcards such as %,
            // while a key without wildcards acts as equality. The cast lets the column be listed
            // as Guid, and DISTINCT removes the repeats that appear when several items map to one
            // group.
            var sql = @"select distinct cast (pg.ID_0607 as uniqueidentifier)
from vw_T0061_DFITEM i, vw_T0060_DFGROUP g, vw_T0608_PRODUCTGROUP_ITEM pgi, vw_T0607_PRODUCTGROUP pg
where
i.ID_0060_DFGROUP = g.ID_0060
and i.ID_0600_PRODUCT = pgi.ID_0600_PRODUCT
and pgi.ID_0607_PRODUCTGROUP = pg.ID_0607
and i.KEY_0061 like ? and g.KEY_0060 like ? and i.ID_3800_PERIOD = ?";
            var q = DoGetSession(true).CreateSQLQuery(sql);
            q.SetString(0, itemkey);
            q.SetString(1, grpkey);
            q.SetGuid(2, periodid);
            return q.List<Guid>();
        }

        [Transaction(ReadOnly = true)]
        public IList<Guid> FindPromotedProductGroups(Guid orgunit, Guid periodid, Guid? grouptype, string search)
        {
            // The base query ties promotion groups for the given period and org unit to their
            // product groups and items; the product and brand join conditions are appended only
            // after the optional filters.
            var sql = @"select distinct pg.ID_0607 from
[dbo].[vw_T0610_PROMOGROUP] pmg,
[dbo].[vw_T3800_PERIOD] per,
[dbo].[vw_T0607_PRODUCTGROUP] pg,
[dbo].[vw_T0608_PRODUCTGROUP_ITEM] pgi,
[dbo].[vw_T0600_PRODUCT] p,
[dbo].[vw_T0601_BRAND] b
where
pmg.ID_3800_PERIOD = per.ID_3800
and per.ID_3800 = ?
and pmg.ID_0100_ORGUNIT = ? and
 pmg.ID_0607_PRODUCTGROUP = pg.ID_0607
and pgi.ID_0607_PRODUCTGROUP = pg.ID_0607";

            // The optional filters are appended in a fixed order, group type then product name,
            // and are bound below in that same order; changing the order on either side misaligns
            // the positional parameters.
            if (grouptype != null)
                sql += " and pg.ID_0023_PRODUCTGROUPTYPE = ?";
            if (!string.IsNullOrEmpty(search))
                sql += " and p.NAME_0600 like ?";


            // Keeps only items whose validity range overlaps the period, judged by the function
            // returning 1. Because the brand join sits in the WHERE clause, a product with no
            // matching brand row drops out.
            sql += @" and dbo.fn_AreDateRangesIntersecting(pgi.VALIDFROM_0608, pgi.VALIDTO_0608, per.DATE_FROM_3800, per.DATE_TO_3800) = 1
and p.ID_0600 = pgi.ID_0600_PRODUCT
and p.ID_0601_BRAND = b.ID_0601";

            var q = DoGetSession(true).CreateSQLQuery(sql);
            q.SetGuid(0, periodid);
            q.SetGuid(1, orgunit);
            // index tracks the next free placeholder: with both filters set, the group type is
            // bound at 2 and the search text at 3; with only search set, the text lands at 2.
            var index = 2;
            if (grouptype != null)
                q.SetGuid(index++, grouptype.Value);
            if (!string.IsNullOrEmpty(search))
                q.SetString(index, "%" + search + "%");

            return q.List<Guid>();
        }

        public IList<ProductGroup> GetGroupsByTypeKey(string groupTypeKey)
        {
            // Returns only active groups that have at least one item, through the inner join on
            // items, and whose type key equals groupTypeKey.
            var c = DoGetSession(true).CreateCriteria<ProductGroup>()
            .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            c.CreateSubCriteria<ProductGroup>(x => x.ProductGroupItems, JoinType.InnerJoin);
            c.CreateSubCriteria<ProductGroup>(x => x.ProductGroupType, JoinType.InnerJoin)
            .Add(Restrictions.Eq("Key",groupTypeKey));
            // The item join yields one row per item, and this transformer collapses those rows
            // back to one instance of each group.
            c.SetResultTransformer(Transformers.DistinctRootEntity);
            return c.List<ProductGroup>();
        }

        public IList<ProductGroupItem> ListProductGroupItems(Guid? productId = null)
        {
                var q = DoGetSession(true)
                    .CreateCriteria<ProductGroupItem>()
                    .AddActiveFlag();
                q.CreateSubCriteria<ProductGroupItem>(x => x.ProductGroup, JoinType.InnerJoin);

                // When no productId is given, every item that passes the active-flag filter and
                // has a group is returned.
                if (productId.HasValue)
                {
                    q.Add(Restrictions.Where<ProductGroupItem>(x => x.Product.Id == productId));
                }

                return     q.List<ProductGroupItem>();
        }

        public Guid? GetSeparatedGroupIdForProduct(Guid productId)
        {
            // Picks groups that have exactly one item row and contain the product. Ordering by
            // PRIO ascending puts the type keyed PROMOTION ACTION TO (PRIO 1000) last, so such a
            // group is chosen only when no other single-item group exists.
            var sql = @"
            select TOP(1) ID_0607 from
            vw_T0607_PRODUCTGROUP
            JOIN vw_T0608_PRODUCTGROUP_ITEM ON ID_0607 = ID_0607_PRODUCTGROUP
            JOIN(SELECT ID_0023, CASE WHEN KEY_0023 = 'PROMOTION ACTION TO' THEN 1000 ELSE 0 END as PRIO FROM vw_T0023_BEITYPE) typ ON typ.ID_0023 = ID_0023_PRODUCTGROUPTYPE
            WHERE

                ID_0607 IN(
                    select ID_0607_PRODUCTGROUP FROM vw_T0608_PRODUCTGROUP_ITEM GROUP BY ID_0607_PRODUCTGROUP HAVING COUNT(*) = 1
                    )
                AND
                ID_0600_PRODUCT = ?
            ORDER BY PRIO
            ";
            var q = DoGetSession(true).CreateSQLQuery(sql);
            q.SetGuid(0, productId);
            // Casting to Guid? makes an empty result come back as null instead of Guid.Empty.
            return q.List<Guid>().Cast<Guid?>().FirstOrDefault();
        }

        public IList<ProductGroup> List2()
        {
                // Loads every group with no flag filter and fetches items eagerly through a left
                // outer join, so groups without items are kept; the transformer removes the
                // duplicate roots that the join produces.
                var c = base.DoGetSession(true).CreateCriteria<ProductGroup>("Group");
                c.CreateAlias("Group.ProductGroupItems", "Items", JoinType.LeftOuterJoin);
                c.SetFetchMode("Group.ProductGroupItems", FetchMode.Join);
                c.SetResultTransformer(new DistinctRootEntityResultTransformer());
                return c.List<ProductGroup>();
        }
    }

    
}
