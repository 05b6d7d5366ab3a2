/*
 * Returns the active files of one activity, matched on the activity's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class ActivityFileDao : HibernateDao<ActivityFile>, IActivityFileDao, IDao<ActivityFile>
    {
        public IList<ActivityFile> FindByActivityId(Guid activityId)
        {
            var criteria = this.DoGetSession().CreateCriteria<ActivityFile>();
            criteria.Add(Restrictions.Eq("Flag", global::Dalnetix.Core.Domain.ObjectState.Active));
            criteria.Add(Restrictions.Where<ActivityFile>(x => x.Activity.Id == activityId));
            var results = criteria.List<ActivityFile>();
            // An empty result becomes null, so callers must test for null rather than an empty
            // list.
            return results.Any() ? results : null;
        }
    }
}
