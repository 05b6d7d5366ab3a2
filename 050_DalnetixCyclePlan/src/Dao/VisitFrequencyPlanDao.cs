using System;
using System.Collections.Generic;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Spring.Transaction.Interceptor;

namespace Dalnetix.CyclePlan.Dao
{


	// ReSharper disable once ClassNeverInstantiated.Global
	public class VisitFrequencyPlanDao : HibernateDao<VisitFrequencyPlan>, IVisitFrequencyPlanDao
	{
		/// <summary>
		/// Vrati HQ default navstevy platne v kalendarnym dni.
		/// </summary>
		public IList<VisitFrequencyPlan> FindByDfItemDate(DateTime date)
		{
			var criteria = DoGetSession(true).CreateCriteria<VisitFrequencyPlan>();
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.AddValidityFilter(date);

			var inner = criteria.CreateCriteria("DfItem");
			var period = inner.CreateCriteria("Period", "p", JoinType.LeftOuterJoin);
			// DfItem.Period is optional; an item without a period is governed only by its own ValidFrom and ValidTo.
			inner.Add(Restrictions.Or(Restrictions.IsNull("Period"), Restrictions.And(Restrictions.Le("p.DateFrom", date), Restrictions.Ge("p.DateTo", date))));
			// A null ValidFrom or ValidTo counts as open-ended, so the DfItem is valid on that
			// side for any date.
			inner.Add(Restrictions.And(Restrictions.Or(Restrictions.Le("ValidFrom", date), Restrictions.IsNull("ValidFrom")), Restrictions.Or(Restrictions.Ge("ValidTo", date), Restrictions.IsNull("ValidTo"))));
			return criteria.List<VisitFrequencyPlan>();
		}
	}
}
