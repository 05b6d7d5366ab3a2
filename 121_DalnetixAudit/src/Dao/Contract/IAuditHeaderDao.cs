using Dalnetix.Audit.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Audit.Dao.Contract
{
    /// <summary>
    /// Contract only: filtering, batching and transaction handling are decided by the
    /// implementation. The summaries below state intent, so nothing here fixes how null criteria,
    /// empty item lists or an unknown auditId are handled.
    /// </summary>
    public interface IAuditHeaderDao : IDao<AuditHeader>
    {
        /// <summary>
        /// Search for audit logs based on given criteria
        /// </summary>
        IList<AuditHeader> Search(Guid? application, Guid? applicationInstance, Guid? section, Guid? action, Guid? user, DateTime? dateFrom, DateTime? dateTo, string key, object value);

        /// <summary>
        /// Saves audit data with all his AuditItems in one batch
        /// </summary>
        AuditHeader SaveBatch(AuditHeader header, IList<AuditItem> items);

        /// <summary>
        /// Appends additional AuditItems to an existing AuditHeader in a single transaction.
        /// </summary>
        /// <param name="auditId">ID of the existing AuditHeader</param>
        /// <param name="items">The AuditItems to append</param>
        void AppendItems(Guid auditId, IList<AuditItem> items);
    }
}
