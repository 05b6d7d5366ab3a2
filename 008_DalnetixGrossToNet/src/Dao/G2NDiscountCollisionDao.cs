/*
 * Loads the active discount collisions tied to a set of live discount item ids. It builds an
 * NHibernate criteria query on a session from the generic Hibernate data-access base and returns
 * the matching rows as a list.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using System;
using System.Linq;
using System.Collections.Generic;
using NHibernate.Criterion;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NDiscountCollisionDao : HibernateDao<G2NDiscountCollision>, IG2NDiscountCollisionDao
    {
        public IList<G2NDiscountCollision> ListForItems(IList<Guid> discItemsIds)
        {
            // The boolean passed to DoGetSession is forwarded as given; the criteria is rooted at
            // G2NDiscountCollision, so the property names below refer to that mapped entity.
            var crit = DoGetSession(true).CreateCriteria<G2NDiscountCollision>();
            // Criteria restrictions combine with AND, so a row must pass the active-flag filter
            // and also match one of the given ids.
            crit.AddActiveFlag();
            // Restrictions.In needs an array, so the list is copied into one; a null list throws
            // at ToArray before any query runs.
            crit.Add(Restrictions.In("DiscountItemIdLive", discItemsIds.ToArray()));

            return crit.List<G2NDiscountCollision>();
        }
    }
}
