/*
 * Reads activity type details two ways. Criteria fetch the one active detail for a type id. Raw
 * SQL lists the keys of every type whose detail is in the 'MultiTarget' group.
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
    public class ActivityTypeDetailDao : HibernateDao<ActivityTypeDetail>, IActivityTypeDetailDao, IDao<ActivityTypeDetail>
    {
		public ActivityTypeDetail FindActivityTypeDetail(Guid TypeId)
		{
			var criteria = this.DoGetSession().CreateCriteria<ActivityTypeDetail>();
			criteria.Add(Restrictions.Eq("Flag", global::Dalnetix.Core.Domain.ObjectState.Active));
			criteria.Add(Restrictions.Where<ActivityTypeDetail>(x => x.ActivityType.Id == TypeId));
			// Returns null when no active detail exists; NHibernate throws when more than one
			// does.
			return criteria.UniqueResult<ActivityTypeDetail>();
		}

		public List<string> GetKeysOfAllMutliTargetActivities()
		{
			// Has no Flag filter, and a type with several MultiTarget details has its key listed
			// once per detail.
			return this.DoGetSession().CreateSQLQuery(@"SELECT at.KEY_0023 FROM vw_T0205_ACTIVITYTYPEDETAIL det join vw_T0023_BEITYPE at on at.ID_0023 = det.ID_0023_ACTIVITYTYPE where det.ACTIVITYGROUPKEY_0205 = 'MultiTarget'").List<string>().ToList();
		}
    }
}
