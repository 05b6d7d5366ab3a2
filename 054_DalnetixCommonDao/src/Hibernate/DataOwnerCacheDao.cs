/*
 * Queries DataOwnerCache rows, each of which ties a watcher user and a role definition to an
 * owner. A static helper builds a subquery of owner ids for a user that other queries can embed.
 * The instance methods read the oldest change date, or bulk-delete one watcher's rows for a role
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DataOwnerCacheDao : HibernateDao<DataOwnerCache>, IDataOwnerCacheDao
    {
        /// <summary>
        /// Builds a DetachedCriteria without a session. A null or empty roleid list leaves roles
        /// unfiltered, one id uses equality, and several ids use IN.
        /// </summary>
        public static DetachedCriteria GetDataOwnerSubQuery(Guid userid, List<Guid> roleid = null)
        {
            DetachedCriteria criteria = DetachedCriteria.For<DataOwnerCache>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<DataOwnerCache>(x => x.Watcher.Id == userid));
            if(roleid != null && roleid.Count > 0)
            {
                if(roleid.Count == 1)
                {
                    criteria.Add(Restrictions.Where<DataOwnerCache>(x => x.RoleDefinition.Id == roleid.First()));
                } else {
                    criteria.Add(Restrictions.In("RoleDefinition.Id", roleid));
                }
            }
            criteria.SetProjection(Projections.Property<DataOwnerCache>(x => x.Owner.Id));
            return criteria;
            
        }

        public DateTime? GetMinTimestamp(Guid roledef, Guid user)
        {
            ICriteria crit = DoGetSession().CreateCriteria<DataOwnerCache>();
            crit.AddActiveFlag();
            crit.Add(Restrictions.Where<DataOwnerCache>(x => x.RoleDefinition.Id == roledef));
            crit.Add(Restrictions.Where<DataOwnerCache>(x => x.Watcher.Id == user));
            crit.SetProjection(Projections.Min("Changedate"));
            // Min over no rows yields null, so a user with no active cache rows for the role gets
            // null.
            return crit.UniqueResult<DateTime?>();
        }

        public void DeleteAll(Guid rdId, Guid watcher)
        {
            // The LINQ Delete runs directly in the database without loading entities. It has no
            // Flag condition, so it removes inactive rows too.
            DoGetSession().Query<DataOwnerCache>()
                .Where(x => x.RoleDefinition.Id == rdId && x.Watcher.Id == watcher)
                .Delete();
        }
    }
}
