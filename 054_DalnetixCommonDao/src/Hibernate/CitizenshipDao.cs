/*
 * Lists the active citizenships of one person.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dao.Hibernate;


namespace Dalnetix.Common.Dao.Hibernate
{
    public class CitizenshipDao : HibernateDao<Citizenship>, ICitizenshipDao
    {
        public IList<Citizenship> GetByPerson(Guid personId)
        {
            var c = DoGetSession().CreateCriteria<Citizenship>();
            c.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // The Person association is inner-joined and matched on its Id. A personId with no
            // active citizenships yields an empty list, not null.
            var p = c.CreateCriteria("Person");
            p.Add(Restrictions.Eq("Id", personId));
            return c.List<Citizenship>();
        }
    }
}
