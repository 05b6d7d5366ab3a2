/*
 * Lists the cities attached to one geographic unit.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using System.Data;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;


namespace Dalnetix.Common.Dao.Hibernate
{
    public class CityDao : HibernateDao<City>, ICityDao
    {
        public IList<City> GetCities(Guid orgUnitId)
        {
            var c = DoGetSession()
                .CreateCriteria<City>();
            c.AddActiveFlag();

            // The orgUnitId argument is matched against GeoUnit.Id and combined by AND with the
            // AddActiveFlag condition. No match gives an empty list.
            c.Add(Restrictions.Where<City>(ag => ag.GeoUnit.Id == orgUnitId));

            return c.List<City>();
        }
    }
}
