/*
 * Loads stored templates through NHibernate criteria, either by exact name or as the set of
 * templates reached from a list of role ids through their role links, optionally narrowed by name.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Templates.Dao.Hibernate;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TemplateStoreDao : HibernateDao<TemplateStore>, ITemplateStoreDao
{

    /// <summary>
    /// The name must match exactly and no active-flag filter is applied, so more than one row may
    /// come back.
    /// </summary>
    public IList<TemplateStore> FindByName(string name)
    {
        ICriteria crit = DoGetSession().CreateCriteria<TemplateStore>();

        crit.Add(Restrictions.Where<TemplateStore>(x => x.Name == name));

        return crit.List<TemplateStore>();
    }

    public IList<TemplateStore> FindTemplatesForRoles(List<Guid> rolesId, string name)
    {
        ICriteria crit = DoGetSession().CreateCriteria<TemplateStore>();
        crit.AddActiveFlag();

        if (name != null)
        {
            crit.Add(Restrictions.Where<TemplateStore>(x => x.Name == name));
        }

        // Both joins are left outer, so with a null role list templates without any role link
        // still appear; once the Id restriction below is added, a template is kept only if one of
        // its joined roles is in the list.
        ICriteria roleCrit = crit.CreateSubCriteria<TemplateStore>(x => x.PrintTemplateRoles, JoinType.LeftOuterJoin).AddValidityFilter().CreateSubCriteria<PrintTemplateRole>(x => x.Role, JoinType.LeftOuterJoin);
        if (rolesId != null)
        {
            roleCrit.Add(Restrictions.In("Id", rolesId.ToArray()));
        }
        // The join yields one row per matching link, so without this transformer a template linked
        // to three listed roles would come back three times.
        crit.SetResultTransformer(Transformers.DistinctRootEntity);
        return crit.List<TemplateStore>();
    }
}
