/*
 * Queries stock snapshots through NHibernate. It can return the rows for one date, the rows of the
 * latest snapshot date not after now, or stock totals computed from a named query for an
 * institution.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Common.Domain;
using Spring.Transaction.Interceptor;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class StockInfoDao : HibernateDao<StockInfo>, IStockInfoDao
    {

        public IList<StockInfo> GetStockInfo(DateTime date, Guid? distributorId)
        {
            ICriteria cw = DoGetSession().CreateCriteria<StockInfo>();
            if (distributorId != null)
            {
                cw.Add(Restrictions.Where<StockInfo>(x => x.Distributor.Id == distributorId));
            }
            // The date is passed through ToUtcDate before the exact equality match on Date.
            date = date.ToUtcDate();
            cw.Add(Restrictions.Where<StockInfo>(x => x.Date == date));
       
            return cw.List<StockInfo>();
        }

        public IList<StockInfo> GetLastStockSnapshot(Guid? distributorId)
        {

            // The subquery gives the greatest Date among active rows dated up to now, and the
            // outer query then takes every active row with that Date.
            var c = DetachedCriteria
                .For<StockInfo>()
                .AddActiveFlag();
            c.Add(Restrictions.Le("Date", DateTime.Now.ToUtcKind()));
            c.SetProjection(Projections.Max("Date"));

            var tc= DoGetSession().CreateCriteria<StockInfo>().AddActiveFlag();
            
            if (distributorId != null)
            {
                var w = Restrictions.Where<StockInfo>(x => x.Distributor.Id == distributorId);
                tc.Add(w);
                // The same distributor restriction goes into both queries, so the maximum date is
                // that distributor's own latest snapshot, not a later date of another distributor
                // that would match none of its rows.
                c.Add(w);
            }

            tc.Add(Subqueries.PropertyEq("Date", c));
            return tc.List<StockInfo>();
        }

        [Transaction(ReadOnly = true)]
        public IList<StockInfo> GetOpeStockInfo(Guid institutionId)
        {
            // Rows are grouped by product and their Kusy summed. For example, two rows of 3 and 4
            // for one product give one StockInfo with Stock 7, dated now, with no distributor and
            // a product carrying only its id.
            return DoGetSession()
               .GetNamedQuery("proc_rep_ope_StockInfo")
               .SetParameter<Guid>("institutionId", institutionId)
               .List<OpeStockInfo>()
               .GroupBy(i => i.ProductId)
               .Select(obj => new StockInfo { Date = DateTime.Now, Distributor = null, Stock = (int)obj.Sum(x => (x.Kusy)), Product = new Common.Domain.Product(obj.Key) })
               .ToList();
        }
    }

}
