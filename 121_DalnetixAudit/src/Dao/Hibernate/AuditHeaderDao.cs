/*
 * Writes audit headers and their items through one NHibernate session inside Spring transactions,
 * and queries active headers by optional filters. SaveBatch merges the header first and then each
 * item pointing at the merged header. AppendItems attaches new items to an existing header by id.
 * Search builds one criteria query from whichever filters are supplied.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Audit.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Audit.Dao.Hibernate
{
    public class AuditHeaderDao : HibernateDao<AuditHeader>, IAuditHeaderDao
    {
        [Transaction]
        public AuditHeader SaveBatch(AuditHeader header, IList<AuditItem> items)
        {
            var session = DoGetSession();
            header.Changedate = DateTime.Now.ToUtcKind();
            // Merge returns the session-bound instance. It is reassigned so the items below
            // reference it and the caller receives the persisted header with its id.
            header = session.Merge(header);
            foreach (AuditItem item in items)
            {
                item.Audit = header;
                // Every item in the batch carries the header's exact timestamp.
                item.Changedate = header.Changedate;
                session.Merge(item);
            }
            // Flushing here sends the SQL inside the transaction, so constraint failures surface
            // from this call.
            session.Flush();
            return header;
        }

        [Transaction]
        public void AppendItems(Guid auditId, IList<AuditItem> items)
        {
            var session = DoGetSession();
            // Load returns a proxy without reading the row, so an unknown id is not detected at
            // this point.
            var header = session.Load<AuditHeader>(auditId);
            DateTime date = DateTime.Now.ToUtcKind();

            foreach (AuditItem item in items)
            {
                item.Audit = header;
                item.Changedate = date;
                session.Merge(item);
            }
            session.Flush();
        }

        public IList<AuditHeader> Search(Guid? application, Guid? applicationInstance, Guid? section, Guid? action,
            Guid? user, DateTime? dateFrom, DateTime? dateTo, string key, object value)
        {
            // Only headers flagged Active are searched, and each filter supplied below is ANDed
            // on.
            ICriteria crit = DoGetSession()
                    .CreateCriteria<AuditHeader>("Audit")
                    .Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (application.HasValue)
            {
                crit.Add(Restrictions.Eq("Audit.Application.Id", application.Value));
            }

            if (applicationInstance.HasValue)
            {
                crit.Add(Restrictions.Eq("Audit.AppInstance.Id", applicationInstance.Value));
            }

            if (section.HasValue)
            {
                crit.Add(Restrictions.Eq("Audit.Section.Id", section.Value));
            }
            if (action.HasValue)
            {
                crit.Add(Restrictions.Eq("Audit.Action.Id", action.Value));
            }
            if (user.HasValue)
            {
                crit.Add(Restrictions.Eq("Audit.User.Id", user.Value));
            }

            if (dateFrom.HasValue)
            {
                // Both date bounds are inclusive.
                crit.Add(Restrictions.Ge("Audit.Date", dateFrom.Value));
            }
            if (dateTo.HasValue)
            {
                crit.Add(Restrictions.Le("Audit.Date", dateTo.Value));
            }
            // The item filter applies only when key is non-empty and value is non-null. The alias
            // is an inner join, so headers without a matching item are excluded.
            if (!String.IsNullOrEmpty(key) && value != null)
            {
                crit.CreateAlias("Items", "Item")
                    .Add(Restrictions.Eq("Item.Key", key))
                    .Add(Restrictions.Eq("Item.Value", value));
            }

            return crit.List<AuditHeader>();
        }

    }
}
