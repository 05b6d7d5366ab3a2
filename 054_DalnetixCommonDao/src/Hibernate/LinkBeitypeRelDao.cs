/*
 * Finds active relations of one DramerexType whose Link is itself active and passes the shared
 * validity filter.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class LinkBeitypeRelDao : HibernateDao<LinkBeitypeRel>, ILinkBeitypeRelDao
    {
        public IList<LinkBeitypeRel> FindByPerson(Guid personType)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<LinkBeitypeRel>();
            criteria.AddActiveFlag();

            criteria.Add(Restrictions.Where<LinkBeitypeRel>(ag => ag.DramerexType.Id == personType));
            // The sub-criteria joins Link; listing through it still returns LinkBeitypeRel rows,
            // filtered on both entities.
            ICriteria innerCriteria = criteria.CreateCriteria("Link");
            innerCriteria.AddActiveFlag().AddValidityFilter();           
            
            return innerCriteria.List<LinkBeitypeRel>();            
        }
    }
}
