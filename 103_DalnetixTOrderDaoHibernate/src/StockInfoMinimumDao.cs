/*
 * Returns the active stock minimum entries valid on a date, optionally for one distributor.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class StockInfoMinimumDao : HibernateDao<StockInfoMinimum>, IStockInfoMinimumDao
    {

        public IList<StockInfoMinimum> GetMinimalsForDistributor(Guid? distributorId, DateTime? date)
        {
            ICriteria cw = DoGetSession().CreateCriteria<StockInfoMinimum>();
            
            if (distributorId != null)
            {
                cw.Add(Restrictions.Where<StockInfoMinimum>(x => x.Distributor.Id == distributorId));
            }
            // Without a date the current time is used, and a given date has its kind set to UTC
            // through ToUtcKind.
            if (!date.HasValue)
            {
                date = DateTime.Now.ToUtcKind();
            }
            else
            {
                date = date.Value.ToUtcKind();
            }
                // An empty ValidFrom or ValidTo leaves that side open. An entry with no ValidFrom
                // and a ValidTo of yesterday is excluded today, while one with neither date always
                // matches.
                cw.Add(
                    Restrictions.Where<StockInfoMinimum>(x => 
                        (x.ValidFrom == null || x.ValidFrom <= date.Value) 
                        
                        && (x.ValidTo == null || x.ValidTo >= date.Value)
                        ));
            cw.Add(Restrictions.Eq("Flag", ObjectState.Active));
            return cw.List<StockInfoMinimum>();
        }

    }

}
