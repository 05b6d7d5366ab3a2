/*
 * Queries the versions of one CLM presentation through the current NHibernate session. It lists
 * active versions in sequence order, computes the next sequence number and loads the version the
 * presentation marks as published.
 */
using System;
using System.Collections.Generic;
using NHibernate.Criterion;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CLMPresentationVersionDao : HibernateDao<CLMPresentationVersion>, ICLMPresentationVersionDao
    {
        public IList<CLMPresentationVersion> ListForMedia(Guid presentationId)
        {
            return DoGetSession(true).CreateCriteria<CLMPresentationVersion>()
                .Add(Restrictions.Eq("PresentationId", presentationId))
                .AddActiveFlag()
                .AddOrder(Order.Asc("Seq"))
                .List<CLMPresentationVersion>();
        }

        public int GetNextSeq(Guid presentationId)
        {
            var max = DoGetSession(true).CreateCriteria<CLMPresentationVersion>()
                .Add(Restrictions.Eq("PresentationId", presentationId))
                .SetProjection(Projections.Max("Seq"))
                .UniqueResult<int?>();
            // The maximum covers inactive versions too, since no active flag is applied. With no
            // versions, max is null and the result is 1; with max 4, it is 5.
            return (max ?? 0) + 1;
        }

        public CLMPresentationVersion GetPublished(Guid presentationId)
        {
            return DoGetSession(true)
                .CreateQuery("select p.PublishedVersion from CLMPresentation p where p.Id = :id")
                .SetGuid("id", presentationId)
                .UniqueResult<CLMPresentationVersion>();
        }
    }
}
