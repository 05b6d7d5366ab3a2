/*
 * Searches calendar activities with one query per activity subtype (person, institution, user,
 * multitarget) plus one over the base type, and returns paged results through GetPagedData. Each
 * search first hands its criteria to AddCommonSearchCriteria, which applies the Flag, date-range,
 * owner, type and questionnaire-result filters. The subtype method then adds its own target
 * filter, joins and text-search conditions. The alias names created in the person and institution
 * searches must match the property paths in the three like-property arrays, because
 * QueryHelper.Like receives those paths.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class CalendarActivityDao : HibernateDao<CalendarActivity>, ICalendarActivityDao
    {
        #region vyhledavani kalendare
        /// <summary>
        /// These paths resolve through the "Person" and "Address" aliases set up in
        /// SearchPersonActWithPaging.
        /// </summary>
        readonly string[] m_plikeprops = new string[] { "Person.PrintName", "Address.Line1", "Address.City" };
        /// <summary>
        /// These paths resolve through the "Institution" and "Address" aliases set up in
        /// SearchInstitutionActWithPaging.
        /// </summary>
        readonly string[] m_ilikeprops = new string[] { "Institution.PrintName", "Address.Line1", "Address.City" };
        /// <summary>
        /// Resolves through the "Spec1" alias, which hangs off the activity's Workplace; for each
        /// token it is ORed with m_plikeprops.
        /// </summary>
        readonly string[] m_whlikeprops = new string[] { "Spec1.Name" };

        /// <summary>
        /// 查询个人活动
        /// </summary>
        /// <param name="personid"></param>
        /// <param name="search"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="hascr"></param>
        /// <param name="pi"></param>
        /// <param name="si"></param>
        /// <returns></returns>
        public PagedDataDto<CalendarActivity> SearchPersonActWithPaging(Guid? personid, string search, DateTime? from,
            DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, bool? hascr, PagingInfoDto pi,
            SortingInfoDto si, string collate = null)
        {
            var c = DoGetSession().CreateCriteria<CalendarPersonActivity>();
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, hascr, c);

            // Without a person id, the activities of every person are searched.
            if (personid.HasValue)
                c.Add(Restrictions.Where<CalendarPersonActivity>(x => x.Person.Id == personid.Value));

            // CreateAlias uses an inner join by default. These aliases are created even when there
            // is no search text, so they always leave out activities that lack a Workplace, its
            // Address or its Spec1.
            c.CreateAlias("Person", "Person");
            // CreateAlias returns the same criteria, so wp is c; the paths "Workplace.Address" and
            // "Workplace.Spec1" start from the Workplace alias.
            var wp = c.CreateAlias("Workplace", "Workplace");
            wp.CreateAlias("Workplace.Address", "Address");
            wp.CreateAlias("Workplace.Spec1", "Spec1");

            var tokens = QueryHelper.ParseSearchText(search);
            if (null != tokens)
            {
                foreach (var token in tokens)
                {
                    // Within one token, any of the four properties may match as a substring.
                    // Across tokens, every token must match, so tokens T1 and T2 give (T1
                    // somewhere) AND (T2 somewhere).
                    c.Add(Restrictions.Or(
                        QueryHelper.Like(m_plikeprops, token, MatchMode.Anywhere, collate),
                        QueryHelper.Like(m_whlikeprops, token, MatchMode.Anywhere, collate)
                        ));

                }
            }
            return GetPagedData(pi, si, ref c, ref c);
        }
        /// <summary>
        /// 查询学习机构活动
        /// </summary>
        /// <param name="institutionid"></param>
        /// <param name="search"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="hascr"></param>
        /// <param name="pi"></param>
        /// <param name="si"></param>
        /// <returns></returns>
        public PagedDataDto<CalendarActivity> SearchInstitutionActWithPaging(Guid? institutionid, string search,
            DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, bool? hascr,
            PagingInfoDto pi, SortingInfoDto si, string collate = null)
        {
            var c = DoGetSession().CreateCriteria<CalendarInstitutionActivity>();
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, hascr, c);

            if (institutionid.HasValue)
                c.Add(Restrictions.Where<CalendarInstitutionActivity>(x => x.Institution.Id == institutionid.Value));

            c.CreateAlias("Institution", "Institution");
            // Here Address is taken directly from the activity, not through a workplace. Both
            // aliases are inner joins, so activities without an institution or an address are left
            // out.
            c.CreateAlias("Address", "Address");

            var tokens = QueryHelper.ParseSearchText(search);
            if (null != tokens)
            {
                foreach (var token in tokens)
                {
                    // Each token adds its own condition, so every token must match at least one of
                    // the three properties.
                    c.Add(QueryHelper.Like(m_ilikeprops, token, MatchMode.Anywhere, collate));
                }
            }
            return GetPagedData(pi, si, ref c, ref c);
        }
        /// <summary>
        /// 查询用户活动
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="search"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="pi"></param>
        /// <param name="si"></param>
        /// <returns></returns>
        public PagedDataDto<CalendarActivity> SearchUserActWithPaging(Guid? userid, string search, DateTime? from,
            DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, PagingInfoDto pi,
            SortingInfoDto si)
        {
            var c = DoGetSession().CreateCriteria<CalendarUserActivity>();
            // hascr is fixed to null, so user activities are never filtered by questionnaire
            // results.
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, null, c);

            var tokens = QueryHelper.ParseSearchText(search);
            if (null != tokens)
            {
                // The User join is added only when search text is given; each token must then
                // occur somewhere in the user's Name.
                var c2 = c.CreateCriteria("User");
                foreach (var token in tokens)
                {
                    c2.Add(Restrictions.On<User>(x => x.Name).IsLike(token, MatchMode.Anywhere));
                }
            }
            if (userid.HasValue)
                c.Add(Restrictions.Where<CalendarUserActivity>(x => x.User.Id == userid.Value));
            return GetPagedData(pi, si, ref c, ref c);
        }
        /// <summary>
        /// 查询个人多目标活动
        /// </summary>
        /// <param name="personid"></param>
        /// <param name="search"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="pi"></param>
        /// <param name="si"></param>
        /// <returns></returns>
        public PagedDataDto<CalendarActivity> SearchPersonMultiActWithPaging(Guid? personid, string search,
            DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi, SortingInfoDto si, string collate = null)
        {
            var c = DoGetSession().CreateCriteria<CalendarMultitargetActivity>();
            // hascr is fixed to null here, so the questionnaire-result filter never applies to
            // multitarget searches.
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, null, c);

            // The subquery is added only when there is a person id or search text. With neither,
            // every multitarget activity that passes the common filters is returned. Filtering by
            // Id IN (subquery) does not multiply rows of the outer query.
            if (personid.HasValue || string.IsNullOrEmpty(search) == false)
                c.Add(Subqueries.PropertyIn("Id", PersonActivityTargetDao.GetPersonActivityTargetSubQuery(personid, search, null) as DetachedCriteria)); // result transformer must be set to obtain disctinct list of activities

            return GetPagedData(pi, si, ref c, ref c);
        }
        /// <summary>
        /// 查询学习机构多目标
        /// </summary>
        /// <param name="institutionid"></param>
        /// <param name="search"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="pi"></param>
        /// <param name="si"></param>
        /// <returns></returns>
        public PagedDataDto<CalendarActivity> SearchInstitutionMultiActWithPaging(Guid? institutionid, string search,
            DateTime? from, DateTime? to, IList<Guid> owner, IList<Guid> types, IList<string> typeskeys,
            PagingInfoDto pi, SortingInfoDto si, string collate = null)
        {
            var c = DoGetSession().CreateCriteria<CalendarMultitargetActivity>();
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, null, c);

            // Same pattern as the person multitarget search, using the institution target
            // subquery; search text alone is enough to add it.
            if (institutionid.HasValue || string.IsNullOrEmpty(search) == false)
                c.Add(Subqueries.PropertyIn("Id", InstitutionActivityTargetDao.GetInstitutionActivityTargetSubQuery(institutionid, search, null) as DetachedCriteria)); // result transformer must be set to obtain disctinct list of activities

            return GetPagedData(pi, si, ref c, ref c);
        }
        #endregion
        /// <summary>
        /// 查找活动
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="openonly"></param>
        /// <param name="hascr"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <param name="sortingColumn"></param>
        /// <param name="sortingDirection"></param>
        /// <returns></returns>
        [Transaction(ReadOnly = true)]
        public PagedDataDto<CalendarActivity> SearchWithPaging(DateTime? from, DateTime? to,
            IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, bool openonly, bool? hascr,
            int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection)
        {
            var c = DoGetSession().CreateCriteria<CalendarActivity>();
            AddCommonSearchCriteria(from, to, owner, types, typeskeys, hascr, c);
            // openonly keeps activities whose Closed and Completed are both 0; when it is false,
            // closed and completed ones are included too.
            if (openonly)
                c.Add(Restrictions.Where<Activity>(x => x.Closed == 0 && x.Completed == 0));
            // This overload takes the page index, page size and sort column and direction
            // directly, instead of the paging and sorting DTOs.
            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref c, ref c);
        }

        /// <summary>
        /// 按创建人+日期查询活动
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public IList<CalendarActivity> FindByDateAndOwner(DateTime dateTime, Guid userid)
        {
            var c = DoGetSession().CreateCriteria<CalendarActivity>();
            // from and to are both dateTime, giving Date >= dateTime AND Date <= dateTime. That is
            // an exact match on the stored value, time of day included, so passing midnight
            // matches only activities stored at midnight. The one-element owner list takes the
            // equality branch.
            AddCommonSearchCriteria(dateTime, dateTime, new List<Guid>() { userid }, null, null, null, c);
            // There is no paging: every matching activity is returned.
            return c.List<CalendarActivity>();
        }

        /// <summary>
        /// 添加共同的查询条件
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="owner"></param>
        /// <param name="types"></param>
        /// <param name="typeskeys"></param>
        /// <param name="hascr"></param>
        /// <param name="criteria"></param>
        private static void AddCommonSearchCriteria(DateTime? from, DateTime? to,
            IList<Guid> owner, IList<Guid> types, IList<string> typeskeys, bool? hascr, ICriteria criteria)
        {
            // Every search built here keeps only rows whose Flag equals ObjectState.Active.
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // Both date bounds are inclusive and either may be omitted; from alone gives an
            // open-ended range.
            if (from.HasValue)
                criteria.Add(Restrictions.Where<CalendarActivity>(x => x.Date >= from.Value));
            if (to.HasValue)
                criteria.Add(Restrictions.Where<CalendarActivity>(x => x.Date <= to.Value));

            if (owner != null && owner.Count > 0)
            {
                // A single owner compares Owner.Id directly and several use IN; a null or empty
                // list adds no owner filter.
                if (owner.Count == 1)
                {
                    criteria.Add(Restrictions.Where<CalendarActivity>(x => x.Owner.Id == owner[0]));
                }
                else
                {
                    criteria.Add(Restrictions.In("Owner.Id", owner.ToArray()));
                }
            }

            // types and typeskeys are independent filters; when both are given, an activity must
            // satisfy both.
            if (types != null && types.Count > 0)
                criteria.Add(Restrictions.On<CalendarActivity>(x => x.ActivityType.Id).IsIn(types.ToArray()));

            // CreateCriteria joins ActivityType with an inner join so that the Key of the related
            // DramerexType can be tested.
            if (typeskeys != null && typeskeys.Count > 0)
                criteria.CreateCriteria("ActivityType").Add(Restrictions.On<DramerexType>(x => x.Key).IsIn(typeskeys.ToList()));

            // Only hascr == true adds a filter. False and null both leave the results unfiltered,
            // so false does not select activities without results.
            if (hascr.HasValue && hascr.Value)
            {
                var subc = DetachedCriteria.For<StdQnrResult>("res");
                subc.Add(Restrictions.Eq("Flag", ObjectState.Active));
                // The subquery is correlated to the outer row through criteria.Alias, so it works
                // for whichever activity-subtype criteria the caller created. An activity
                // qualifies when at least one active StdQnrResult has it as Owner.
                subc.Add(Restrictions.EqProperty("res.Owner.Id", criteria.Alias + ".Id"));
                subc.SetProjection(Projections.Property("Id"));
                criteria.Add(Subqueries.Exists(subc));
            }
        }

        #region 2014-10-09 添加 优惠计算器： 调查问卷完成数量
        public int GetNoOfFinishedQnr(Guid subject, Guid user, DateTime periodfrom, DateTime periodto)
        {
            throw new NotImplementedException("This method is implemented in ActivityDao.");
        }
        #endregion

    }
}
