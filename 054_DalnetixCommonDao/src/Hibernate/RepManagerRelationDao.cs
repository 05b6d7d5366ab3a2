/*
 * Finds the manager id for a rep by querying relations filtered by AddActiveFlag and
 * AddValidityFilter, joined to a manager filtered the same way.
 */
using System;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class RepManagerRelationDao : HibernateDao<RepManagerRelation>, IRepManagerRelationDao
    {
        public Guid? FindManager(Guid repId)
        {
            ICriteria crit = DoGetSession(true)
                .CreateCriteria<RepManagerRelation>()
                .AddActiveFlag().AddValidityFilter();
            crit.CreateCriteria("Manager").AddActiveFlag().AddValidityFilter();
            crit.Add(Restrictions.Eq("Rep.Id", repId));

            // UniqueResult throws when several relations match; no match gives null, returned as
            // no manager.
            RepManagerRelation manmanager = crit.UniqueResult<RepManagerRelation>();
            if(manmanager == null)
                return null;
            return manmanager.Manager.Id;
        }
    }
}
