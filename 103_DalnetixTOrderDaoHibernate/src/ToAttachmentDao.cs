/*
 * Looks up active order attachments, either by owning order or by the id of their binary data.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToAttachmentDao : HibernateDao<ToAttachment>, IToAttachmentDao
    {

        public IList<ToAttachment> Search(Guid? orderId)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<ToAttachment>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // With no order id, every active attachment is returned.
            if (orderId != null)
            {
                criteria.Add(Restrictions.Eq("ToInstance.Id", orderId.Value));
            }
            return criteria.List<ToAttachment>();
        }

        public ToAttachment FindByAttId(Guid id)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<ToAttachment>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            criteria.Add(Restrictions.Eq("BinaryDataId", id));
            // UniqueResult gives null when no active attachment has this BinaryDataId and throws
            // if more than one does.
            return criteria.UniqueResult<ToAttachment>();
        }
    }

}
