/*
 * Queries comments by their CommentId. FindByCommentId loads one active comment, and ListRootIds
 * returns the CommentId values of active comments under a contract, optionally narrowed to a
 * version and a slide.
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
    public class ClmCommentDao : HibernateDao<ClmComment>, IClmCommentDao
    {
        public ClmComment FindByCommentId(Guid commentId)
        {
            return DoGetSession()
                .CreateCriteria<ClmComment>()
                .Add(Restrictions.Eq("CommentId", commentId))
                .AddActiveFlag()
                .UniqueResult<ClmComment>();
        }


        public IList<Guid> ListRootIds(Guid contractId, Guid? versionId, string slideId)
        {
            var c = DoGetSession()
                .CreateCriteria<ClmComment>()
                .Add(Restrictions.Eq("ContractId", contractId))
                .AddActiveFlag();
            if (versionId.HasValue)
            {
                c.Add(Restrictions.Eq("VersionId", versionId.Value));
            }
            // Only null skips the slide filter, so an empty string is still compared. A missing
            // versionId, by contrast, drops the version filter.
            if (slideId != null)
            {
                c.Add(Restrictions.Eq("SlideId", slideId));
            }

            // The projection makes the query return bare CommentId Guids rather than comment
            // entities.
            c.SetProjection(Projections.Property("CommentId"));
            return c.List<Guid>();
        }
    }
}
