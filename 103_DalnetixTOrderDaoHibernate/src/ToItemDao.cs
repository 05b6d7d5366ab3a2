/*
 * Looks up the active template item that links one order template to one product. The lookup goes
 * through an NHibernate criteria on the base DAO's session.
 */
using System;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.TOrder.Dao.Hibernate {
    public class ToItemDao : HibernateDao<ToItem>, IToItemDao {
        public ToItem Get(Guid toTemplateId, Guid productId)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<ToItem>();
            criteria.Add(Restrictions.Where<ToItem>(x => x.ToTemplate.Id == toTemplateId));
            criteria.Add(Restrictions.Where<ToItem>(x => x.Product.Id == productId));
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // UniqueResult returns null when nothing matches and throws when more than one active
            // item matches.
            return criteria.UniqueResult<ToItem>();
        }
    }
}
