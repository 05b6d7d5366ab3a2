/*
 * Reads and writes person-to-org-unit links. Lookups run as criteria queries on the session from
 * DoGetSession(true) and use a half-open ValidFrom/ValidTo day window. Adding a person to the org
 * structure instead runs a named query, with the current principal's name as the change user.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Spring.Util;


namespace Dalnetix.Common.Dao.Hibernate
{
    public class PersonOrgUnitDao : HibernateDao<PersonOrgUnit>, IPersonOrgUnitDao
    {
        #region [Persons]


        /// <summary>
        /// Returns the links reached through a person who owns the user with userid. With
        /// activeonly, date is required, and the unit, the link and the person must each be valid
        /// on that day.
        /// </summary>
        public IList<PersonOrgUnit> GetPersonOUAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false)
        {
            if (activeonly)
				AssertUtils.ArgumentNotNull(date, "date");

            ICriteria criteria = DoGetSession(true).CreateCriteria<PersonOrgUnit>();

            var orgunitcriteria = criteria.CreateCriteria("OrgUnit");
            var personcriteria = criteria.CreateCriteria("Person");
            personcriteria.CreateCriteria("Users").Add(Restrictions.Where<User>(x=>x.Id == userid));
            if (activeonly)
            {
                // A row is valid when ValidFrom is null or not after the day, and ValidTo is null
                // or after it, so ValidTo is exclusive: a unit ending on that very day is
                // excluded.
                orgunitcriteria.Add(Restrictions.Where<OrgUnit>(x => ((x.ValidFrom <= date.Value.Date || x.ValidFrom == null)
                                                                      && (x.ValidTo == null || x.ValidTo > date.Value.Date))));
                criteria.Add(Restrictions.Where<PersonOrgUnit>(x => ((x.ValidFrom <= date.Value.Date || x.ValidFrom == null) 
                                                                     && (x.ValidTo == null || x.ValidTo > date.Value.Date))));
                personcriteria.Add(Restrictions.Where<Person>(x => ((x.ValidFrom <= date.Value.Date || x.ValidFrom == null)
                                                                    && (x.ValidTo == null || x.ValidTo > date.Value.Date))));
            }
            return criteria.List<PersonOrgUnit>();
        }
        #endregion

        #region[OrgUnit-OuPerson]


        /// <summary>
        /// Returns every link of the org unit with no Flag or date filter, so inactive and expired
        /// links are included.
        /// </summary>
        public IList<PersonOrgUnit> GetPersonOUAssociationsByOrgUnit(Guid orgunitid)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<PersonOrgUnit>();
            criteria.Add(Restrictions.Where<PersonOrgUnit>(x => x.OrgUnit.Id == orgunitid));
            return criteria.List<PersonOrgUnit>();
        }

        /// <summary>
        /// activeonly defaults to true here, which needs a date; with no date today is used.
        /// </summary>
        public IList<PersonOrgUnit> GetPersonOUAssociations(Guid personid, DateTime? date = null, bool activeonly = true)
        {
            // With activeonly and no date, today converted by ToUtcDate is used; with activeonly
            // false, date is never read.
            if (activeonly && date == null)
                date = DateTime.Today.ToUtcDate();

            ICriteria criteria = DoGetSession(true).CreateCriteria<PersonOrgUnit>();
            criteria.Add(Restrictions.Where<PersonOrgUnit>(x => x.Person.Id == personid));
            if (activeonly)
            {
                // Only the link itself is checked here, for its active flag and its day window;
                // the validity of the person and of the org unit is not looked at.
                criteria.AddActiveFlag();
                criteria.Add(Restrictions.Where<PersonOrgUnit>(x => ((x.ValidFrom <= date.Value.Date || x.ValidFrom == null)
                                                                                       && (x.ValidTo == null || (x.ValidTo > date.Value.Date)))));
            }
            return criteria.List<PersonOrgUnit>();
        }

        /// <summary>
        /// Runs the named query AddPersonToOrgStructure with the two ids, the hide flag and the
        /// current principal's name as changeuser; UniqueResult executes it and its result is
        /// ignored.
        /// </summary>
        public void AddPersonToOrgStructure(Guid personId, Guid orgUnitId, bool hideinwin = false)
        {
            DoGetSession(true)
                .GetNamedQuery("AddPersonToOrgStructure")
                .SetParameter("personid", personId)
                .SetParameter("orgunitid", orgUnitId)
                .SetParameter("hideinwin", hideinwin)
                .SetParameter("changeuser", Dalnetix.Core.SecurityPrincipalHelper.Context.CurrentPrincipal.GetName())
                .UniqueResult();
        }
        #endregion
    }
}
