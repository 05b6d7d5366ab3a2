/*
 * Looks up an active visited-link record by exact Url. The criteria query loads every matching
 * row, and the newest one is picked in memory afterwards.
 */
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;

using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CLMVisitedLinkDao : HibernateDao<CLMVisitedLink>, ICLMVisitedLinkDao
    {
        /// <summary>
        /// Returns null when no active row has this Url. The ordering runs in LINQ after List, not
        /// in SQL.
        /// </summary>
        public CLMVisitedLink FindByUrl(string url)
        {
            // When multiple active rows exist for the same Url,
            // return the one with the highest Adddate.
            return DoGetSession(true)
                .CreateCriteria<CLMVisitedLink>("link")
                .Add(Restrictions.Eq("Url", url))
                .AddActiveFlag()
                .SetResultTransformer(Transformers.DistinctRootEntity)
                .List<CLMVisitedLink>()
                .OrderByDescending(l => l.Adddate)
                .FirstOrDefault();
        }

    }
}
