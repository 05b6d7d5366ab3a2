/*
 * Loads user cycle plans and their per-institution and per-workplace plan rows through NHibernate
 * criteria, and every criteria query keeps only active rows. Search combines optional filters and
 * hands paging and sorting to the base class. The workplace query correlates a detached subquery
 * through the shared alias IPlan. A raw SQL check counts cycle plan status rows that do not fit
 * today's date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Serilog;

namespace Dalnetix.CyclePlan.Dao
{
	public class UserCyclePlanDao : HibernateDao<UserCyclePlan>, IUserCyclePlanDao
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<UserCyclePlanDao>();

		public ISQLRunnerDao SqlRunnerDao { get; set; }

		/// <summary>
		/// Returns the user's active plans, optionally limited to status keys in finalSates and to
		/// periods ending on or after date; a null argument skips that filter. The descending order
		/// is set on the Period subcriteria, so the newest period comes first.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public IList<UserCyclePlan> FindByUser(Guid userid, DateTime? date = null, List<string> finalSates = null)
		{
			var criteria = DoGetSession(true).CreateCriteria<UserCyclePlan>();
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Eq("User.Id", userid));

			if (finalSates != null)
			{
				criteria.CreateCriteria("Status").Add(Restrictions.In("Key", finalSates));
			}

			var ct = criteria.CreateCriteria("CyclePlanTemplate").CreateCriteria("Period");
			if (date != null)
			{
				ct.Add(Restrictions.Where<Period>(x => x.DateTo >= date));
			}
			ct.AddOrder(Order.Desc("DateFrom"));
			return criteria.List<UserCyclePlan>();
		}

		/// <summary>
		/// UniqueResult returns null when the user has no active plan for the template and throws
		/// if there are several; plantemplate must not be null.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public UserCyclePlan FindByUserAndTemplate(Guid userid, CyclePlanTemplate plantemplate)
		{
			var criteria = DoGetSession(true).CreateCriteria<UserCyclePlan>();
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Eq("CyclePlanTemplate.Id", plantemplate.Id));
			criteria.Add(Restrictions.Eq("User.Id", userid));
			return criteria.UniqueResult<UserCyclePlan>();
		}

		[Transaction(ReadOnly = true)]
		public PagedDataDto<UserCyclePlan> Search(IList<Guid> states, Guid? period, Guid? user, Guid? template,
			int pageindex, int pagesize, string sortcolumn, SortDirection sortDirection)
		{
			var criteria = DoGetSession(true).CreateCriteria<UserCyclePlan>("UserPlan");
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			// When a period is given, the template filter goes onto the same CyclePlanTemplate
			// subcriteria, because NHibernate rejects creating that association path twice on one
			// criteria.
			if (period != null)
			{
				var period_crit = criteria.CreateCriteria("CyclePlanTemplate");
				period_crit.Add(Restrictions.Where<CyclePlanTemplate>(x => x.Period.Id == period.Value));

				if (template != null)
				{
					period_crit.Add(Restrictions.Where<CyclePlanTemplate>(x => x.Id == template.Value));
				}
			}
			else if (template != null)
			{
				criteria.CreateCriteria("CyclePlanTemplate").Add(Restrictions.Where<CyclePlanTemplate>(x => x.Id == template.Value));
			}

			if (user != null)
			{
				criteria.Add(Restrictions.Eq("User.Id", user.Value));
			}

			// Status ids are ORed together, and a null or empty list leaves status unfiltered; ids
			// A and B give Status.Id = A or Status.Id = B.
			if (states != null && states.Count > 0)
			{
				var disc = Restrictions.Disjunction();
				foreach (var s in states)
				{
					disc.Add(Restrictions.Eq("Status.Id", s));
				}
				criteria.Add(disc);
			}
			return GetPagedData(pageindex, pagesize, sortcolumn, sortDirection, ref criteria, ref criteria);
		}

		[Transaction(ReadOnly = true)]
		public IList<Domain.InstitutionPlan> GetPlanForInstitution(Guid planid, Guid owner)
		{
			var criteria = DoGetSession(true).CreateCriteria<Domain.InstitutionPlan>("IPlan");
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Eq("CyclePlanId", planid));
			criteria.Add(Restrictions.Eq("UserId", owner));
			return criteria.List<Domain.InstitutionPlan>();
		}

		[Transaction(ReadOnly = true)]
		public IList<Domain.WorkplacePlan> GetPlanForWorkplace(Guid planid, Guid owner)
		{
			var criteria = DoGetSession(true).CreateCriteria<Domain.WorkplacePlan>("IPlan");
			criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
			criteria.Add(Restrictions.Eq("CyclePlanId", planid));
			criteria.Add(Restrictions.Eq("UserId", owner));
			// The subquery refers to IPlan.Person.Id and IPlan.Primary, so this criteria's alias
			// must stay IPlan for the Exists correlation to resolve.
			var subq = GetPrimarySubQuery(true) as DetachedCriteria;
			criteria.Add(Subqueries.Exists(subq));
			return criteria.List<Domain.WorkplacePlan>();
		}

		/// <summary>
		/// Writes pending changes first and then empties the session, detaching every loaded
		/// entity; clearing first would discard unsaved changes.
		/// </summary>
		public void Flush()
		{
			Session.Flush();
			Session.Clear();
		}

		/// <summary>
		/// Builds a subquery over active workplaces grouped by person and correlated to the outer
		/// IPlan row. When activeaddr is null, the joined address is not filtered on IsActive. The
		/// result is returned as object, and the caller casts it back.
		/// </summary>
		private static object GetPrimarySubQuery(bool? activeaddr)
		{
			DetachedCriteria detailWorkplace = DetachedCriteria.For<Workplace>("wks");
			detailWorkplace.Add(Restrictions.Eq("Flag", ObjectState.Active));
			DetachedCriteria detailWorkplaceAddress = detailWorkplace.CreateAlias("Address", "a");
			if (activeaddr.HasValue)
			{

				detailWorkplaceAddress.Add(Restrictions.Eq("a.IsActive", activeaddr.Value));
			}

			// Select wks.Person.Id, Max(wks.[Primary]) as [Primary]
			detailWorkplace.SetProjection(Projections.ProjectionList()
				.Add(Projections.Max("wks.Primary"))
				.Add(Projections.Property("wks.Person.Id"))
				.Add(Projections.GroupProperty("wks.Person.Id")));

			detailWorkplace
				.Add(Restrictions.EqProperty("IPlan.Person.Id", "wks.Person.Id"))
				.Add(Restrictions.EqProperty("IPlan.Primary", Projections.Max("wks.Primary")));

			return detailWorkplace;
		}

		/// <summary>
		/// Counts status rows that contradict today's date, with all bounds inclusive. APPROVED
		/// needs today on or after the evaluation close. REQUESTS_APPROVAL needs today between the
		/// planning close and the evaluation close. OPENED needs today between the open date and
		/// the planning close. An OPENED row whose planning close was five days ago is logged and
		/// counted as one error.
		/// </summary>
		public async Task<int> GetTestResultsAsync()
		{
			const string sql = @"select
  cp.OPENDATE_0212, cp.CLOSEDATE_REP_0212, cp.CLOSEDATE_ASM_0212, b.KEY_0023
from
  T0212_CYCLE_PLAN cp
  left join T0213_USER_CYCLE_PLAN ucp on ucp.ID_0212_CYCLE_PLAN = cp.ID_0212 and ucp.FLAG_0213 = 'A'
  left join T0023_BEITYPE b on ucp.ID_0023_STATUS = b.ID_0023
where
  cp.FLAG_0212 = 'A'
  and (ucp.ID_0213 is NOT NULL or (ucp.ID_0213 is NULL and CURRENT_TIMESTAMP between cp.OPENDATE_0212 and cp.CLOSEDATE_ASM_0212))
group by
 cp.OPENDATE_0212, cp.CLOSEDATE_REP_0212, cp.CLOSEDATE_ASM_0212, b.KEY_0023
order by OPENDATE_0212
";

			var data = await SqlRunnerDao.ExcecuteListAsync(sql, null).ConfigureAwait(false);
			// A null result counts as no errors.
			if (data == null) return 0;

			var numErrors = 0;
			var now = DateTime.Today;

			foreach (object[] row in data)
			{
				var openDate = (DateTime)row[0];
				var planningCloseDate = (DateTime)row[1];
				var evaluationCloseDate = (DateTime)row[2];
				var state = row[3] as string;

				if ("APPROVED".Equals(state))
				{
					if (!(now >= evaluationCloseDate))
					{
						Log.Information("Unexpected cycle plan state '{0}' before {1}.", state, evaluationCloseDate.ToShortDateString());
						numErrors++;
					}
				}
				else if ("REQUESTS_APPROVAL".Equals(state))
				{
					if (!(now >= planningCloseDate && now <= evaluationCloseDate))
					{
						Log.Information("Unexpected cycle plan state '{0}' before {1} or after {2}.", state, planningCloseDate.ToShortDateString(), evaluationCloseDate.ToShortDateString());
						numErrors++;
					}
				}
				else if ("OPENED".Equals(state))
				{
					if (!(openDate <= now && now <= planningCloseDate))
					{
						Log.Information("Unexpected cycle plan state '{0}' before {1} or after {2}.", state, openDate.ToShortDateString(), planningCloseDate.ToShortDateString());
						numErrors++;
					}
				}
				else
				{
					// A cycle plan with no active user plan still comes back from the query while
					// it is open, with a null key, and is counted here as unsupported.
					Log.Information("Unsupported cycle plan state '{0}'.", state);
					numErrors++;
				}
			}

			return numErrors;
		}
	}
}
