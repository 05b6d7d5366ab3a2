/*
 * Loads the active privilege records attached to one template. FindByTemplate builds an NHibernate
 * criteria query with the shared active-flag filter and an equality on the template's Id, then
 * returns the matching list.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using NHibernate.Criterion;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NTemplatePrivilegeDao : HibernateDao<G2NTemplatePrivilege>, IG2NTemplatePrivilegeDao
    {
        public IList<G2NTemplatePrivilege> FindByTemplate(Guid templateId)
        {
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplatePrivilege>()
                .AddActiveFlag()
                .Add(Restrictions.Eq($"{nameof(G2NTemplatePrivilege.Template)}.{nameof(G2NTemplatePrivilege.Id)}",
                    templateId));

            return crit.List<G2NTemplatePrivilege>();
        }
    }
}
