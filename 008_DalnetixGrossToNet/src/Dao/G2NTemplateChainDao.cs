/*
 * Loads the active chain records of one template. FindByTemplate applies the shared active-flag
 * filter and an equality on the template's Id through an NHibernate criteria query.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using NHibernate.Criterion;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NTemplateChainDao : HibernateDao<G2NTemplateChain>, IG2NTemplateChainDao
    {
        public IList<G2NTemplateChain> FindByTemplate(Guid templateId)
        {
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplateChain>()
                .AddActiveFlag()
                .Add(Restrictions.Eq($"{nameof(G2NTemplateChain.Template)}.{nameof(G2NTemplateChain.Id)}", templateId));

            return crit.List<G2NTemplateChain>();
        }
    }
}
