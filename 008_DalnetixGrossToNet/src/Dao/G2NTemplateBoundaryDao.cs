/*
 * Loads the active boundary records of one template. FindByTemplate combines the shared
 * active-flag filter with an equality on the template's Id in an NHibernate criteria query and
 * returns all matches.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using NHibernate.Criterion;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NTemplateBoundaryDao : HibernateDao<G2NTemplateBoundary>, IG2NTemplateBoundaryDao
    {
        public IList<G2NTemplateBoundary> FindByTemplate(Guid templateId)
        {
            var crit = DoGetSession()
                .CreateCriteria<G2NTemplateBoundary>()
                .AddActiveFlag()
                .Add(Restrictions.Eq($"{nameof(G2NTemplateBoundary.Template)}.{nameof(G2NTemplateBoundary.Id)}", templateId));

            return crit.List<G2NTemplateBoundary>();
        }
    }
}
