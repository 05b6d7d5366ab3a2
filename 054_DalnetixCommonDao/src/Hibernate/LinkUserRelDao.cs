/*
 * Returns one user's active link relations whose Link is active and passes the validity filter,
 * optionally narrowed to one link type.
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
    public class LinkUserRelDao : HibernateDao<LinkUserRel>, ILinkUserRelDao
    {
        public IList<LinkUserRel> FindByUserAndType(Guid user, Guid? type = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<LinkUserRel>();
            criteria.AddActiveFlag();

            criteria.Add(Restrictions.Where<LinkUserRel>(ag => ag.User.Id == user));
            ICriteria innerCriteria = criteria.CreateCriteria("Link");
            innerCriteria.AddActiveFlag().AddValidityFilter();
            // The type check sits on the Link sub-criteria and compares Link.LinkType.Id; a null
            // type returns links of every type.
            if (type != null)
            {
                innerCriteria.Add(Restrictions.Eq("LinkType.Id", type.Value));
            }

            return innerCriteria.List<LinkUserRel>();
        }
    }
}
