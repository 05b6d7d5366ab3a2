/*
 * Returns the active deliveries that belong to one order instance, walking from each delivery to
 * its ToValue and from there to that value's ToInstance.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Domain;
using System.Linq.Expressions;
using Dalnetix.Core;
using NHibernate.Mapping;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToValueDeliveryDao : HibernateDao<ToValueDelivery>, IToValueDeliveryDao
    {
        [Transaction(ReadOnly = true)]
        public IList<ToValueDelivery> FindByOrderId(Guid orderId)
        {
            ICriteria ct = DoGetSession(true).CreateCriteria<ToValueDelivery>();
            ct.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            // CreateCriteria adds an inner join to ToValue, so deliveries without a value are
            // dropped. The Active flag check applies only to the delivery, not to the joined
            // value.
            ct.CreateCriteria("ToValue").Add(Restrictions.Where<Contract.Domain.ToValue>(x => x.ToInstance.Id == orderId));
            return ct.List<ToValueDelivery>();
        }
    }
}
