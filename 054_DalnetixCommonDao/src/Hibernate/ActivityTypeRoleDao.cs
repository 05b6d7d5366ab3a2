/*
 * Reads active links between activity types and roles, by role name or role id, joining Role
 * through a sub-criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class ActivityTypeRoleDao : HibernateDao<ActivityTypeRole>, IActivityTypeRoleDao, IDao<ActivityTypeRole>
    {
		public IList<DramerexType> FindByRole(string key)
		{
			var criteria = this.DoGetSession().CreateCriteria<ActivityTypeRole>();
			criteria.Add(Restrictions.Eq("Flag", global::Dalnetix.Core.Domain.ObjectState.Active));
			var c = criteria.CreateCriteria("Role");
			c.Add(Restrictions.Where<Role>(x => x.Name == key));
			// Links are loaded first and each ActivityType is taken in memory with no Distinct. A
			// type linked twice to the role appears twice.
			return criteria.List<ActivityTypeRole>().Select(x => x.ActivityType).ToList();
		}

		public IList<ActivityTypeRole> FindByRoleId(Guid id)
		{
			var criteria = this.DoGetSession().CreateCriteria<ActivityTypeRole>();
			criteria.Add(Restrictions.Eq("Flag", global::Dalnetix.Core.Domain.ObjectState.Active));
			var c = criteria.CreateCriteria("Role");
			c.Add(Restrictions.Where<Role>(x => x.Id == id));
			return criteria.List<ActivityTypeRole>();
		}
    }
}
