/*
 * Reads active comment dispositions by version. ListForVersion returns all of them for one
 * version, and Find picks the one for a given comment and version pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using FluentNHibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ClmCommentDispositionDao : HibernateDao<ClmCommentDisposition>, IClmCommentDispositionDao
    {
        public IList<ClmCommentDisposition> ListForVersion(Guid versionId)
        {
            return DoGetSession()
                .CreateCriteria<ClmCommentDisposition>()
                .Add(Restrictions.Eq("VersionId", versionId))
                .AddActiveFlag()
                .List<ClmCommentDisposition>();
        }

        /// <summary>
        /// UniqueResult yields null when no active disposition exists for the pair and throws if
        /// there is more than one, so at most one active row per comment and version is expected.
        /// </summary>
        public ClmCommentDisposition Find(Guid commentId, Guid versionId)
        {
            return DoGetSession()
                .CreateCriteria<ClmCommentDisposition>()
                .Add(Restrictions.Eq("CommentId", commentId))
                .Add(Restrictions.Eq("VersionId", versionId))
                .AddActiveFlag()
                .UniqueResult<ClmCommentDisposition>();
        }
    }
}
