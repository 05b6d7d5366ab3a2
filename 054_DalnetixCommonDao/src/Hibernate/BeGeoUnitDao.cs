/*
 * Reads BeGeoUnit association rows through NHibernate criteria, either by person or by geo unit.
 * Both queries have the same shape: eager-load RelationType, filter by the given id and call
 * AddActiveFlag. When activeonly is set, they also keep only rows whose validity window contains
 * the given day. The geo-unit query returns the Person of each matching row instead of the rows.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class BeGeoUnitDao : HibernateDao<BeGeoUnit>, IBeGeoUnitDao
    {
        /// <summary>
        /// Vrati cyjelist asociaci pro daneho uzivatele
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="date"></param>
        /// <param name="activeonly"></param>
        /// <returns></returns>
        public IList<BeGeoUnit> GetAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false)
        {
            // The validity filter below reads date.Value, so activeonly needs a date; without
            // activeonly the date is ignored.
            if (activeonly)
                AssertUtils.ArgumentNotNull(date, "date");

            var criteria = DoGetSession().CreateCriteria<BeGeoUnit>();
            criteria.SetFetchMode("RelationType", FetchMode.Eager);
            criteria.Add(Restrictions.Where<BeGeoUnit>(x => x.Person.Id == userid));
            criteria.AddActiveFlag();
            if (activeonly)
                criteria.Add(Restrictions.Where<BeGeoUnit>(x => (x.ValidFrom <= date.Value.Date.ToUtcDate() || x.ValidFrom == null) && (x.ValidTo == null || x.ValidTo > date.Value.Date.ToUtcDate())));
            return criteria.List<BeGeoUnit>();
        }

        public IList<Person> GetPersonsForGeoUnit(Guid geoUnitId, DateTime? date = null, bool activeonly = false)
        {
            if (activeonly)
                AssertUtils.ArgumentNotNull(date, "date");

            var criteria = DoGetSession().CreateCriteria<BeGeoUnit>();
            criteria.CreateSubCriteria<BeGeoUnit>(x => x.Person, JoinType.InnerJoin);
            criteria.SetFetchMode("RelationType", FetchMode.Eager);
            criteria.Add(Restrictions.Where<BeGeoUnit>(x => x.GeoUnit.Id == geoUnitId));
            criteria.AddActiveFlag();
            if (activeonly)
                criteria.Add(Restrictions.Where<BeGeoUnit>(x => (x.ValidFrom <= date.Value.Date.ToUtcDate() || x.ValidFrom == null) && (x.ValidTo == null || x.ValidTo > date.Value.Date.ToUtcDate())));

            // The list has one entry per matching association and no de-duplication, so a person
            // linked to the geo unit twice appears twice.
            return criteria.List<BeGeoUnit>().Select(x => x.Person).ToList();
        }
    }
}
