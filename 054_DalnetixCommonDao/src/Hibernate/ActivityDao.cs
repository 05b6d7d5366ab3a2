/*
 * Runs activity queries through NHibernate: five paged searches, a date-and-owner lookup, raw SQL
 * counts and day-closing checks, and a stored procedure call. Each criteria-based search first
 * goes through AddCommonSearchCriteria for the shared filters. It then adds its own subtype,
 * target and free-text restrictions and hands the criteria to the base class paging helper. The
 * three path arrays resolve only after the calling search has created the aliases they name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Domain;
namespace Dalnetix.Common.Dao.Hibernate
{
	public class ActivityDao : HibernateDao<Activity>, IActivityDao, IDao<Activity>
	{
		/// <summary>
		/// Person-search paths; "Person" and "Address" are aliases made in
		/// SearchPersonActWithPaging, where Address is the workplace's address.
		/// </summary>
		private readonly string[] m_plikeprops = new string[3]
		{
			"Person.PrintName",
			"Address.Line1",
			"Address.City"
		};

		private readonly string[] m_ilikeprops = new string[3]
		{
			"Institution.PrintName",
			"Address.Line1",
			"Address.City"
		};

		/// <summary>
		/// Tried against each token as an alternative to the person paths, via the workplace's
		/// "Spec1" alias.
		/// </summary>
		private readonly string[] m_whlikeprops = new string[1] { "Spec1.Name" };

		/// <summary>
		/// Counts the owner's closed, completed activities for one subject in the period. Only
		/// activities on days where none of the owner's rows for that date is still open are
		/// counted.
		/// </summary>
		public int GetNoOfFinishedQnr(Guid subject, Guid user, DateTime periodfrom, DateTime periodto)
		{
			IQuery query = this.DoGetSession().CreateSQLQuery("select count(*)\r\n\t\t        --from dbo.vw_T0200_ACTIVITY_with_SCHEDULEDAY\r\n\t\t        from dbo.vw_T0200_ACTIVITY a\r\n\t\t        WHERE\r\n\t\t\t        ID_0001_OWNER = ?\r\n\t\t\tAND\r\n\t\t\tID_0001_REFBE = ?\r\n\t\t\tAND\r\n\t\t\tdbo.fn_IsDateValidInclusive(DATE_0201, ? , ?) = 1\r\n\t\t\tAND\r\n\t\t\t--CLOSED_0201 = 1\r\n\t\t\tCLOSED_0200 = 1\r\n\t\t\tAND\r\n\t\t\tCOMPLETED_0200 = 1\r\n\t\t\tAND\r\n\t\t\tACTREPSTATUS_0200 = 'COMPLETED'\r\n\t\t\t-- only in closed days\r\n\t\t\tAND not exists(select 1 from vw_T0200_ACTIVITY x where x.ID_0001_OWNER = a.ID_0001_OWNER and x.DATE_0201 = a.DATE_0201 and CLOSED_0200 = 0)\r\n\t\t\t");
			// Binding is by position, so user fills ID_0001_OWNER and subject fills ID_0001_REFBE,
			// even though subject comes first in the signature. Swapping these indexes silently
			// changes the count.
			query.SetGuid(0, user);
			query.SetGuid(1, subject);
			query.SetDateTime(2, periodfrom);
			query.SetDateTime(3, periodto);
			return query.UniqueResult<int>();
		}

		public PagedDataDto<Activity> SearchPersonActWithPaging(Guid? personid, string search, DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi, SortingInfoDto si, string collate = null)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<PersonActivity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			if (personid.HasValue)
			{
				// Added only when an id is given; without it every person's activities that pass
				// the other filters are searched.
				criteria.Add(Restrictions.Where<PersonActivity>(x => x.Person.Id == personid.Value));
			}
			// These aliases use NHibernate's default inner join and are made even without search
			// text. Activities lacking a person, workplace, workplace address or Spec1 are never
			// returned.
			criteria.CreateAlias("Person", "Person");
			ICriteria criteria2 = criteria.CreateAlias("Workplace", "Workplace");
			criteria2.CreateAlias("Workplace.Address", "Address");
			criteria2.CreateAlias("Workplace.Spec1", "Spec1");
			// A null token list skips the text filter.
			IList<string> list = search.ParseSearchText();
			if (list != null)
			{
				foreach (string item in list)
				{
					// Each token is its own conjunct, so all tokens must match. Within one token,
					// a person or address path or Spec1.Name is enough.
					criteria.Add(Restrictions.Or(m_plikeprops.Like(item, MatchMode.Anywhere, collate), m_whlikeprops.Like(item, MatchMode.Anywhere, collate)));
				}
			}
			return GetPagedData(pi, si, ref criteria, ref criteria);
		}

		/// <summary>
		/// Same flow as the person search, but Address is the activity's own address, and tokens
		/// are tried only against the institution paths.
		/// </summary>
		public PagedDataDto<Activity> SearchInstitutionActWithPaging(Guid? institutionid, string search, DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi, SortingInfoDto si, string collate = null)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<InstitutionActivity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			if (institutionid.HasValue)
			{
				criteria.Add(Restrictions.Where<InstitutionActivity>(x => x.Institution.Id == institutionid.Value));
			}
			criteria.CreateAlias("Institution", "Institution");
			criteria.CreateAlias("Address", "Address");
			IList<string> list = search.ParseSearchText();
			if (list != null)
			{
				foreach (string item in list)
				{
					criteria.Add(m_ilikeprops.Like(item, MatchMode.Anywhere, collate));
				}
			}
			return GetPagedData(pi, si, ref criteria, ref criteria);
		}

		/// <summary>
		/// A person id or search text becomes an Id IN subquery built by PersonActivityTargetDao.
		/// With neither given, no target filter is added.
		/// </summary>
		public PagedDataDto<Activity> SearchPersonMultiActWithPaging(Guid? personid, string search, DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi, SortingInfoDto si, string collate = null)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<MultitargetActivity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			if (personid.HasValue || !string.IsNullOrEmpty(search))
			{
				criteria.Add(Subqueries.PropertyIn("Id", PersonActivityTargetDao.GetPersonActivityTargetSubQuery(personid, search) as DetachedCriteria));
			}
			return GetPagedData(pi, si, ref criteria, ref criteria);
		}

		public PagedDataDto<Activity> SearchInstitutionMultiActWithPaging(Guid? institutionid, string search, DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi, SortingInfoDto si, string collate = null)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<MultitargetActivity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			if (institutionid.HasValue || !string.IsNullOrEmpty(search))
			{
				criteria.Add(Subqueries.PropertyIn("Id", InstitutionActivityTargetDao.GetInstitutionActivityTargetSubQuery(institutionid, search) as DetachedCriteria));
			}
			return GetPagedData(pi, si, ref criteria, ref criteria);
		}

		/// <summary>
		/// Tokens match only the user's Name, through a "User" sub-criteria created only when
		/// tokens exist. Each token adds its own Like, so all of them must match.
		/// </summary>
		public PagedDataDto<Activity> SearchUserActWithPaging(Guid? userid, string search, DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi, SortingInfoDto si)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<UserActivity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			IList<string> list = search.ParseSearchText();
			if (list != null)
			{
				ICriteria criteria2 = criteria.CreateCriteria("User");
				foreach (string searchText in list)
				{
					criteria2.Add(Restrictions.On<User>(x => x.Name).IsLike(searchText, MatchMode.Anywhere));
				}
			}
			if (userid.HasValue)
			{
				criteria.Add(Restrictions.Where<UserActivity>(x => x.User.Id == userid.Value));
			}
			return GetPagedData(pi, si, ref criteria, ref criteria);
		}

		/// <summary>
		/// Queries the Activity root type and takes raw page index, size and sort values instead of
		/// the paging DTOs.
		/// </summary>
		public PagedDataDto<Activity> SearchWithPaging(DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, bool openonly, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection)
		{
			ICriteria criteria = this.DoGetSession().CreateCriteria<Activity>();
			AddCommonSearchCriteria(from, to, owner, types, typeskeys, criteria);
			if (openonly)
			{
				// Open means both Closed and Completed are 0; either flag set drops the activity.
				criteria.Add(Restrictions.Where<Activity>(x => x.Closed == 0 && x.Completed == 0));
			}
			return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref criteria, ref criteria);
		}

		/// <summary>
		/// Passing dateTime as both bounds reduces the overlap rule to DateFrom &lt;= dateTime
		/// &lt;= DateTo. So an activity from 09:00 to 11:00 matches 10:00 but not 12:00, and the
		/// time of day matters.
		/// </summary>
		public IList<Activity> FindByDateAndOwner(DateTime dateTime, Guid userid)
		{
			ICriteria criteria = DoGetSession().CreateCriteria<Activity>();
			AddCommonSearchCriteria(dateTime, dateTime, new List<Guid>
			{
				userid
			}, null, null, criteria);
			return criteria.List<Activity>();
		}

		/// <summary>
		/// The inner query groups the owner's rows from startday on by DATE_0201. MIN(CLOSED_0200)
		/// is non-zero only when every row that day is closed, and max then picks the latest such
		/// day. A fully closed day followed by a day with one open row yields the first day.
		/// </summary>
		public DateTime? GetLastClosedDayForUser(Guid userid, DateTime startday)
		{
			IQuery query = this.DoGetSession().CreateSQLQuery("select max(t.DATE_0201)\r\n                from (select DATE_0201, MIN(a.CLOSED_0200) as CLOSED\r\n\t\t                    from dbo.vw_T0200_ACTIVITY a\r\n\t\t                        WHERE\r\n\t\t\t                        ID_0001_OWNER = ?\r\n\t\t\t                    AND\r\n\t\t\t                        DATE_0201 >= ?\r\n\t\t\t                    GROUP BY DATE_0201) t\r\n                WHERE t.CLOSED <> 0");
			query.SetGuid(0, userid);
			query.SetDateTime(1, startday);
			DateTime? dateTime = query.UniqueResult<DateTime?>();
			if (!dateTime.HasValue)
			{
				return null;
			}
			return dateTime.GetValueOrDefault().ToUtcDate();
		}

		/// <summary>
		/// Always restricts to Flag = Active. The date checks keep activities whose range overlaps
		/// the window: with from 10:00 and to 12:00, one from 09:00 to 10:30 passes (10:30 &gt;=
		/// 10:00, 09:00 &lt;= 12:00). A null or empty owner, types or typeskeys adds nothing; when
		/// both type filters are given, both must hold.
		/// </summary>
		private static void AddCommonSearchCriteria(DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, ICriteria criteria)
		{
			criteria.Add(Restrictions.Eq("Flag", global::Dalnetix.Core.Domain.ObjectState.Active));
			if (from.HasValue)
			{
				criteria.Add(Restrictions.Where<Activity>(x => x.DateTo >= from.Value));
			}
			if (to.HasValue)
			{
				criteria.Add(Restrictions.Where<Activity>(x => x.DateFrom <= to.Value));
			}
			if (owner != null && owner.Count > 0)
			{
				if (owner.Count == 1)
				{
					criteria.Add(Restrictions.Where<Activity>(x => x.Owner.Id == owner[0]));
				}
				else
				{
					criteria.Add(Restrictions.In("Owner.Id", owner.ToArray()));
				}
			}
			if (types != null && types.Count > 0)
			{
				criteria.Add(Restrictions.On<Activity>(x => x.ActivityType.Id).IsIn(types.ToArray()));
			}
			if (typeskeys != null && typeskeys.Count > 0)
			{
				criteria.CreateCriteria("ActivityType").Add(Restrictions.On<DramerexType>(x => x.Key).IsIn(typeskeys.ToList()));
			}
		}

		/// <summary>
		/// Runs on a stateless session opened from SessionFactory, not the current session, and the
		/// using declaration disposes it when the method returns.
		/// </summary>
		public void SaveQnrResultMetadata(Guid qnrId, string xml)
		{
			using IStatelessSession statelessSession = SessionFactory.OpenStatelessSession();
			statelessSession.CreateSQLQuery("exec dbo.proc_T0302_STQQMETADATA_load_from_xml @T0301_ID=:T0301_ID, @doc1=:doc1").SetGuid("T0301_ID", qnrId).SetString("doc1", xml)
				.ExecuteUpdate();
		}
	}
}
