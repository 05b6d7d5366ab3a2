/*
 * Queries the links between print templates and roles through an NHibernate criteria on the
 * current session, and returns the active links for one role.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using System;
using System.Collections.Generic;

namespace Dalnetix.Templates.Dao.Hibernate;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

public class PrintTemplateRoleDao : HibernateDao<PrintTemplateRole>, IPrintTemplateRoleDao
{
    public IList<PrintTemplateRole> FindByRole(Guid roleid)
    {
        ICriteria crit = DoGetSession().CreateCriteria<PrintTemplateRole>();
        // Filters on the Flag property directly, so inactive links are dropped; unlike the
        // template query, no validity filter is applied here.
        crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
        crit.Add(Restrictions.Where<PrintTemplateRole>(x => x.Role.Id == roleid));

        return crit.List<PrintTemplateRole>();
    }

}
