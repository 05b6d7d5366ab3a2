using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class TargetGroupEditabilityDao:HibernateDao<TargetGroupEditability>,ITargetGroupEditabilityDao
    {
        /// <summary>
        /// A read-only transaction wraps the query.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<TargetGroupEditability> FindBy(Guid? userid, Guid? item, DateTime? date = null)
        {
            // Every optional argument adds a restriction only when it has a value, and all
            // restrictions are joined with AND. With no arguments, all active records are
            // returned.
            var session = base.DoGetSession(true);

            var query = session.CreateCriteria<TargetGroupEditability>();
            query.Add(NHibernate.Criterion.Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            if (date.HasValue)
                query.Add(NHibernate.Criterion.Restrictions.Where<TargetGroupEditability>(x => (x.From <= date.Value || x.From == null) && (x.To >= date.Value || x.To == null)));
            if (userid.HasValue)
                query.Add(NHibernate.Criterion.Restrictions.Where<TargetGroupEditability>(x => x.User.Id == userid));
            if (item.HasValue)
                query.Add(NHibernate.Criterion.Restrictions.Where<TargetGroupEditability>(x => x.DfItem.Id == item));

            return query.List<TargetGroupEditability>();
        }
    }
}
