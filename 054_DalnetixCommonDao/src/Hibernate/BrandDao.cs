/*
 * Two read-only brand lookups. One builds HQL from whichever product filters are present, fetches
 * each brand with its products and collapses the joined rows to distinct brands. The other runs
 * native SQL over four views and returns only the brand ids linked to items of a given key, group
 * key and period.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class BrandDao : Dalnetix.Core.Dao.Hibernate.HibernateDao<Brand>, IBrandDao
    {
        /// <summary>
        /// Найти фирму по имени и ассортименту
        /// </summary>
        /// <param name="name"></param>
        /// <param name="types"></param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public IList<Brand> FindByNameAndType(string name, IList<Guid> types, bool? b2b, int? sukl, string ean)
        {
            #region 采用HQL查询
            var hql = new StringBuilder();
            // The fixed 1=1 lets every optional filter be appended the same way, as " and ...".
            // The inner join drops brands that have no matching product.
            hql.Append(@"from Brand as b inner join fetch b.Products as p where 1=1");
            if (b2b.HasValue && b2b.Value)// 是否B2B
            {
                // Only b2b == true adds a filter; false and null both leave B2BActive
                // unrestricted.
                hql.Append(" and p.B2BActive = 1");
            }
            // Name
            if (!string.IsNullOrEmpty(name))
            {
                hql.Append(" and p.Name like :name");
            }
            // 适应症
            if (types != null && types.Count > 0)
            {
                hql.Append(@" and p.ProductType.Id in (:types)");
            }
            if (sukl.HasValue)
            {
                hql.Append(@" and p.Sukl = :sukl");
            }
            // EAN
            if (!string.IsNullOrEmpty(ean))
            {
                hql.Append(@" and p.Ean = :ean");
            }

            var query = DoGetSession().CreateQuery(hql.ToString());
            // Each parameter is bound under the same test that added its clause. The two must stay
            // in step, or the query ends up with a placeholder that has no value, or a value that
            // has no placeholder.
            if (!string.IsNullOrEmpty(name))
            {
                // Prefix match: a name of "ab" becomes "ab%".
                query.SetParameter("name", name + "%");
            }
            if (types != null && types.Count > 0)
            {
                query.SetParameterList("types", types);
            }
            if (sukl.HasValue)
            {
                query.SetParameter("sukl", sukl);
            }
            if (!string.IsNullOrEmpty(ean))
            {
                query.SetParameter("ean", ean);
            }
            // The fetch join yields one row per product, so without this a brand with three
            // matching products would come back three times.
            query.SetResultTransformer(Transformers.DistinctRootEntity);
            return query.List<Brand>();
            #endregion
        }

        /// <summary>
        /// 2014-10-21 添加 优惠计算器：根据审核项映射品牌
        /// </summary>
        /// <param name="itemkey"></param>
        /// <param name="grpkey"></param>
        /// <param name="periodid"></param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public IList<Guid> FindByDFItem(string itemkey, string grpkey, Guid periodid)
        {
            #region
            // The LIKE conditions use itemkey and grpkey exactly as passed, so any wildcards come
            // from the caller. Grouping by brand id gives one id per brand, and the cast lets each
            // be read as a Guid.
            string sql = @"select cast (ID_0601 as uniqueidentifier) from "
                          + "  vw_T0061_DFITEM i, vw_T0600_PRODUCT p, vw_T0601_BRAND b, vw_T0060_DFGROUP g "
                          + "where"
                          + " i.ID_0060_DFGROUP = g.ID_0060"
                          + " and i.ID_0600_PRODUCT = p.ID_0600 "
                          + " and p.ID_0601_BRAND = b.ID_0601 "
                          + " and i.KEY_0061 like ? and g.KEY_0060 like ? and i.ID_3800_PERIOD = ? "
                          + "group by b.ID_0601";
            var query = DoGetSession().CreateSQLQuery(sql);
            // The positional ? parameters are bound by index in the order they appear: item key,
            // group key, period.
            query.SetString(0, itemkey);
            query.SetString(1, grpkey);
            query.SetGuid(2, periodid);
            return query.List<Guid>();
            #endregion
        }
    }
}
