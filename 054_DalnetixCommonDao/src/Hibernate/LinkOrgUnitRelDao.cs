/*
 * Returns active org-unit relations whose Link is active and passes the validity filter,
 * optionally limited to a set of org units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class LinkOrgUnitRelDao : HibernateDao<LinkOrgUnitRel>, ILinkOrgUnitRelDao
    {
        public IList<LinkOrgUnitRel> FindByPerson(Guid person, IList<Guid> perou)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<LinkOrgUnitRel>();
            criteria.AddActiveFlag();

            // A null or empty perou list leaves the org unit unrestricted, so relations for every
            // org unit are returned.
            if (perou != null && perou.Count > 0)
            {
                criteria.Add(Restrictions.On<LinkOrgUnitRel>(x => x.OrgUnit.Id).IsIn(perou.ToArray()));
            }

            // Listing through the Link sub-criteria still yields LinkOrgUnitRel rows.
            ICriteria innerCriteria = criteria.CreateCriteria("Link");
            innerCriteria.AddActiveFlag().AddValidityFilter();

            return innerCriteria.List<LinkOrgUnitRel>();
        }
    }
}
