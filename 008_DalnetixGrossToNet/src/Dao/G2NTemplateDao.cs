/*
 * Queries discount templates and their items through NHibernate criteria, with every query
 * restricted by the shared active-flag filter. The date-based GetTemplates keeps templates of one
 * type that are valid on the given day and granted, through an active and valid privilege, to at
 * least one of the user's groups. The other overload filters by type and by an optional exact
 * name. GetItems returns a template's active items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Security.Service.Contract.ET;
using NHibernate.Criterion;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NTemplateDao : HibernateDao<G2NTemplate>, IG2NTemplateDao
    {
        public IList<G2NTemplate> GetTemplates(DateTime date, Guid discountType, Guid userId)
        {
            // date.Date drops the time of day before the template validity filter is applied.
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplate>()
                .AddActiveFlag()
                .AddValidityFilter(date.Date)
                .Add(Restrictions.Eq(nameof(G2NTemplate.Type) + ".Id", discountType));

            // These group ids restrict the privilege subquery to privileges held by the user's
            // groups.
            var groups = UserGroups.ET[userId]
                .Select(x => x.Id).ToArray();

            // The privilege validity uses matchTime: false, unlike the template filter above, which
            // keeps the default.
            var detachedCrit = DetachedCriteria
                .For<G2NTemplatePrivilege>()
                .AddActiveFlag()
                .AddValidityFilter(date.Date, matchTime: false)
                .Add(Restrictions.In(nameof(G2NTemplatePrivilege.UserGroup) + ".Id", groups))
                .SetProjection(
                    Projections.Distinct(
                        Projections.Property<G2NTemplatePrivilege>(x => x.Template)
                    )
                );

            // The subquery yields the distinct templates of the matching privileges, and the outer
            // query keeps templates whose Id is among them; a template granted through several
            // groups is therefore returned once.
            crit
                .Add(Subqueries
                    .PropertyIn(nameof(G2NTemplatePrivilege.Id), detachedCrit));

            return crit.List<G2NTemplate>();
        }

        public IList<G2NTemplateItem> GetItems(Guid templateId)
        {
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplateItem>()
                .AddActiveFlag()
                .Add(Restrictions.Eq($"{nameof(G2NTemplateItem.Template)}.{nameof(G2NTemplateItem.Id)}", templateId));

            return crit.List<G2NTemplateItem>();
        }

        public IList<G2NTemplate> GetTemplates(Guid discountType, string name)
        {
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplate>()
                .AddActiveFlag()
                .Add(Restrictions.Eq($"{nameof(G2NTemplate.Type)}.{nameof(G2NTemplate.Id)}", discountType));

            // A null or empty name adds no filter, so "" returns every active template of the
            // type.
            if (!string.IsNullOrEmpty(name))
            {
                crit.Add(Restrictions.Eq($"{nameof(G2NTemplate.Name)}", name));
            }

            return crit.List<G2NTemplate>();
        }
    }
}
