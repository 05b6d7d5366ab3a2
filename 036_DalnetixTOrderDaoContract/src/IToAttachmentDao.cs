/*
 * Data access contract for ToAttachment: Search lists attachments for a nullable order id, and
 * FindByAttId returns a single attachment for a Guid.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.ToAttachment"/>
    /// </summary>
    public interface IToAttachmentDao : IDao<TOrderDomain.ToAttachment>
    {
        IList<TOrderDomain.ToAttachment> Search(System.Nullable<System.Guid> orderId);
        TOrderDomain.ToAttachment FindByAttId(System.Guid id);
    }
}
