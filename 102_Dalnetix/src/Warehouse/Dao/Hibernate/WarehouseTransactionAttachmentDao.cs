using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using NHibernate.Criterion;

namespace Dalnetix.Warehouse.Dao.Hibernate
{
    public class WarehouseTransactionAttachmentDao : HibernateDao<WarehouseTransactionAttachment>, IWarehouseTransactionAttachmentDao
    {
        /// <summary>
        /// Always limited to Flag Active; a null trid returns those attachments for every
        /// transaction.
        /// </summary>
        public IList<WarehouseTransactionAttachment> Search(Guid? trid)
        {
            var crit = DoGetSession(true).CreateCriteria<WarehouseTransactionAttachment>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (trid.HasValue)
            {
                crit.Add(Restrictions.Eq("WarehouseTransactionId", trid.Value));
            }

            return crit.List<WarehouseTransactionAttachment>();
        }

        /// <summary>
        /// Looks up by BinaryDataId, not by the attachment's own id, and excludes rows whose Flag
        /// is not Active.
        /// </summary>
        public WarehouseTransactionAttachment FindById(Guid id)
        {

           var crit = DoGetSession(true).CreateCriteria<WarehouseTransactionAttachment>();
           crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
           crit.Add(Restrictions.Eq("BinaryDataId", id));

           // UniqueResult gives null when nothing matches and throws if more than one row matches.
           return crit.UniqueResult<WarehouseTransactionAttachment>();
        }
    }
}
