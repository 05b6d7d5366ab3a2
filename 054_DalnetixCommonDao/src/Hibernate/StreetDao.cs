/*
 * Lists the streets of one city, keeping only active rows through AddActiveFlag and matching the
 * street's City id.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class StreetDao : HibernateDao<Street>, IStreetDao
    {
        #region IStreetsDao Members

        public IList<Street> GetStreets(Guid cityId)
        {
            ICriteria crit = this.DoGetSession(true).CreateCriteria<Street>();
            crit.AddActiveFlag();
            crit.Add(Restrictions.Where<Street>(ag => ag.City.Id == cityId));
            return crit.List<Street>();
        }

        #endregion
    }
}
