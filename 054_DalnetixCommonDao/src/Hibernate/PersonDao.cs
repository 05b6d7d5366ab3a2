/*
 * Builds NHibernate criteria queries over persons and their person-to-org-unit links, each method
 * opening criteria on the session from DoGetSession(true) and returning a list or a paged result.
 * Person filters repeat one shape: an active Flag, a Users join that ties a person to a login
 * account, and optional Workplaces and Address joins. Date-bounded queries treat each
 * ValidFrom/ValidTo pair as a half-open window on the day part of the given date. The methods
 * share no state beyond the session, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using Spring.Util;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class PersonDao : HibernateDao<Person>, IPersonDao
    {
        /// <summary>
        /// Builds two parallel criteria, criteria for the rows and pagingcriteria, and hands both
        /// to GetPagedData with the page index, size and sort. Every text, type and target-group
        /// filter is added to both so that they select the same persons, while the Workplaces join
        /// and the Users filter are added to criteria alone.
        /// </summary>
        public PagedDataDto<Person> SearchWithPaging(string name, string hideprefix, IList<Guid> types,
                                                     Guid userid, Guid? tgitemid, int pageindex = 0,
                                                     int pagesize = 0, string sortingColumn = null,
                                                     SortDirection sortingDirection = SortDirection.Ascending,
                                                     bool targetgroup = false, bool withworplace = true, bool validUsersOnly = false)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria(typeof (Person));
            ICriteria pagingcriteria = DoGetSession(true).CreateCriteria(typeof (Person));
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            pagingcriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // MatchMode.Start makes this a prefix match, so a name of "Ko" keeps persons whose
            // SortName begins with Ko; a null or empty name adds no condition.
            if (!String.IsNullOrEmpty(name))
            {
                criteria.Add(Restrictions.On<Person>(x => x.SortName).IsLike(name, MatchMode.Start));
                pagingcriteria.Add(Restrictions.On<Person>(x => x.SortName).IsLike(name, MatchMode.Start));
            }
            // The negated prefix match drops every person whose SortName begins with hideprefix,
            // and it combines with the name filter: name "A" with hideprefix "Ab" keeps names
            // starting with A except those starting with Ab.
            if (!String.IsNullOrEmpty(hideprefix))
            {
                criteria.Add(Restrictions.On<Person>(x => x.SortName).Not.IsLike(hideprefix, MatchMode.Start));
                pagingcriteria.Add(
                    Restrictions.On<Person>(x => x.SortName).Not.IsLike(hideprefix, MatchMode.Start));
            }
            // A null or empty types list means no type restriction; otherwise PersonType.Id must
            // be one of the listed ids.
            if (types != null && types.Count > 0)
            {
                criteria.Add(Restrictions.On<Person>(x => x.PersonType.Id).IsIn(types.ToArray()));
                pagingcriteria.Add(Restrictions.On<Person>(x => x.PersonType.Id).IsIn(types.ToArray()));
            }
            // CreateCriteria on Workplaces is an inner join, so with withworplace true, persons
            // without any workplace are left out of the rows; each workplace's Address is fetched
            // in the same query.
            if (withworplace)
            {
                criteria.CreateCriteria("Workplaces").SetFetchMode("Address", FetchMode.Join);
            }
            // The subquery comes from DfValueDao for the given user and optional item id, and the
            // as-cast yields null if it is not a DetachedCriteria; the same subquery object limits
            // Id in both criteria.
            if (targetgroup)
            {
                var tgqry = DfValueDao.GetTargetGroupSubQuery(userid, tgitemid);
                var dtgqry = tgqry as DetachedCriteria;
                criteria.Add(Subqueries.PropertyIn("Id", dtgqry));
                pagingcriteria.Add(Subqueries.PropertyIn("Id", dtgqry));
            }
            // Requires at least one linked user that passes the AddActiveFlag and
            // AddValidityFilter conditions; this join is added to criteria only.
            if (validUsersOnly)
            {
                criteria.CreateCriteria("Users").AddActiveFlag().AddValidityFilter();
            }
            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref criteria, ref pagingcriteria);
        }

        /// <summary>
        /// Finds the person-org unit links reached through a person who owns the user with userid.
        /// With activeonly, date must be given, and the link, its org unit and its person must all
        /// be valid on that day.
        /// </summary>
        public IList<PersonOrgUnit> GetPersonOUAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false)
        {
            // Checked up front because the filters below read date.Value, which would otherwise
            // fail later with a less clear error.
            if (activeonly)
                AssertUtils.ArgumentNotNull(date, "date");

            ICriteria criteria = DoGetSession(true).CreateCriteria(typeof(PersonOrgUnit));

            var orgunitcriteria = criteria.CreateCriteria("OrgUnit");
            var personcriteria = criteria.CreateCriteria("Person");
            personcriteria.CreateCriteria("Users").Add(Restrictions.Eq("Id", userid));
            if (activeonly)
            {
                // A row qualifies when ValidFrom is null or on or before the day, and ValidTo is
                // null or after it. ValidTo is exclusive, so a unit whose ValidTo equals that day
                // is already out; .Date drops the time of day.
                orgunitcriteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
                // The same window, applied to the PersonOrgUnit link itself.
                criteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
                // The same window again, for the person; all three must hold for a link to be
                // returned.
                personcriteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
            }
            return criteria.List<PersonOrgUnit>();
        }

        /// <summary>
        /// Lists the links of one org unit and loads each person's Users in the same query. With
        /// displayHidden false, links flagged HideInOrgStructure are dropped; activeonly applies
        /// the same day window to unit, link and person and needs a date.
        /// </summary>
        public IList<PersonOrgUnit> GetPersonOUAssociationsByOrgUnit(Guid orgunitid, DateTime? date = null, bool activeonly = false, bool displayHidden = true)
        {
            if (activeonly)
                AssertUtils.ArgumentNotNull(date, "date");

            ICriteria criteria = DoGetSession(true).CreateCriteria(typeof(PersonOrgUnit));

            criteria.Add(Restrictions.Where<PersonOrgUnit>(x => x.OrgUnit.Id == orgunitid));
            if (!displayHidden)
            {
                criteria.Add(Restrictions.Where<PersonOrgUnit>(x => x.HideInOrgStructure == false));
            }
            var orgunitcriteria = criteria.CreateCriteria("OrgUnit");
            // SelectMode.Fetch joins the Users collection into this query instead of loading it
            // per person later.
            var personcriteria = criteria.CreateCriteria("Person").Fetch(SelectMode.Fetch, "Users");
            if (activeonly)
            {
                orgunitcriteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
                criteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
                personcriteria.Add(
                    Restrictions.And(
                        Restrictions.Or(Restrictions.Le("ValidFrom", date.Value.Date),
                                        Restrictions.IsNull("ValidFrom")),
                        Restrictions.Or(Restrictions.Gt("ValidTo", date.Value.Date), Restrictions.IsNull("ValidTo"))));
            }
            return criteria.List<PersonOrgUnit>();
        }

        /// <summary>
        /// Returns active persons that own a user with the given id; the Users join is inner, so
        /// when no person matches the list is empty.
        /// </summary>
        public IList<Person> FindByUser(Guid userid)
        {
            var criteria = DoGetSession(true).CreateCriteria<Person>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.CreateCriteria("Users").Add(Restrictions.Where<User>(x => x.Id == userid));
            return criteria.List<Person>();
        }

        /// <summary>
        /// Employee lekerdezes userid vagy felhasznalonev alapjan.
        /// </summary>
        /// <param name="userid">Felhasznalo id</param>
        /// <param name="types">Szemelyek tipusa</param>
        /// <param name="login">Felhasznalonev</param>
        public IList<User> FindEmployeeBy(Guid? userid, IList<Guid> types, string login)
        {
            // Queries users, not persons: the user must be active, its Details are fetched in the
            // same query, and its Person must be active too.
            ICriteria criteria = DoGetSession(true).CreateCriteria(typeof (User));
            criteria = criteria.AddActiveFlag();
            criteria = criteria.Fetch(SelectMode.Fetch, "Details");

            var personcriteria = criteria.CreateCriteria("Person");
            personcriteria = personcriteria.AddActiveFlag();

            // userid wins over login, so when both are given only the id is used. With neither, no
            // user restriction is added and every active user of an active person of the given
            // types is returned.
            if (userid.HasValue)
            {
                criteria.Add(Restrictions.Where<User>(x => x.Id == userid));
            }
            else if (!string.IsNullOrEmpty(login))
            {
                criteria.Add(Restrictions.Where<User>(x => x.Login == login));
            }


            // The type filter sits on the person join, so it restricts users by their person's
            // PersonType.
            if (types != null && types.Count > 0)
            {
                personcriteria.Add(Restrictions.In("PersonType.Id", types.ToArray()));
            }

            return criteria.List<User>();
        }

        /// <summary>
        /// Returns active persons linked to the user, with their workplaces, addresses and address
        /// types loaded; the left outer joins keep a person who has no workplace or address.
        /// </summary>
        public IList<Person> GetByUserIdWithWorkplaces(Guid userId)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Person>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.CreateCriteria("Users").Add(Restrictions.Where<User>(x => x.Id == userId));
            criteria.CreateCriteria("Workplaces", JoinType.LeftOuterJoin)
                .CreateCriteria("Address", JoinType.LeftOuterJoin)
                .CreateCriteria("AddressType", JoinType.LeftOuterJoin);
            // Joining the Workplaces collection repeats a person once per workplace, and
            // DistinctRootEntity folds those rows back into one Person each. A person with three
            // workplaces comes back once, not three times.
            criteria.SetResultTransformer(Transformers.DistinctRootEntity);
            return criteria.List<Person>();
        }

        /// <summary>
        /// Returns active persons that have a user, with workplace addresses, address types and geo
        /// units joined in.
        /// </summary>
        public IList<Person> GetByChangeDate(DateTime? changedate)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Person>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            var usercriteria = criteria.CreateCriteria("Users");
            // A null changedate returns every active person with at least one user; otherwise only
            // persons with a user whose Changedate is strictly later are returned.
            if (changedate != null)
            {
                usercriteria.Add(Restrictions.Where<User>(x => x.Changedate > changedate));
            }

            var addresscriteria = criteria.CreateCriteria("Workplaces", JoinType.LeftOuterJoin)
                .CreateCriteria("Address", JoinType.LeftOuterJoin);
            addresscriteria.CreateCriteria("AddressType", JoinType.LeftOuterJoin);
            addresscriteria.CreateCriteria("GeoUnit", JoinType.LeftOuterJoin);
            // Distinct root again removes the duplicate persons produced by the collection joins.
            criteria.SetResultTransformer(Transformers.DistinctRootEntity);
            return criteria.List<Person>();
        }

    }
}
