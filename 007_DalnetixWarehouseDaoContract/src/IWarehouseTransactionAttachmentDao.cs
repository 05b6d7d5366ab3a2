/*
 * Declares data access for warehouse transaction attachments, adding to the generic IDao contract
 * a lookup by transaction Id, which may be null, and one by attachment Id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Warehouse.Dao.Contract
{
    public interface IWarehouseTransactionAttachmentDao : IDao<Domain.WarehouseTransactionAttachment>
    {
        IList<WarehouseTransactionAttachment> Search(Guid? trid);
        Domain.WarehouseTransactionAttachment FindById(Guid id);
    }
}
