/*
 * Reads comment threads and resolves the root of a comment, treating a comment with no ParentId as
 * a thread root.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate.Criterion;
using NHibernate.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CommentDao : HibernateDao<Comment>, ICommentDao
    {
        public IList<Comment> ListThreads(IEnumerable<Guid> rootIds)
        {
            // A List input is reused without copying, and an empty list returns an empty result
            // without querying.
            var ids = rootIds as List<Guid> ?? rootIds.ToList();
            if (ids.Count == 0) return new List<Comment>();

            // Loads active roots and their direct replies, oldest first. A reply is found only if
            // its ParentId is one of the given ids.
            return DoGetSession()
                .CreateCriteria<Comment>()
                .Add(Restrictions.Or(
                    Restrictions.In("Id", ids),
                    Restrictions.In("ParentId", ids)))
                .AddActiveFlag()
                .AddOrder(Order.Asc("Adddate"))
                .List<Comment>();
        }

        public Guid? FindRootId(Guid commentId)
        {
            var c = Find(commentId, false);
            // Null when the comment is not found; otherwise its ParentId, or its own Id for a
            // root.
            return c == null ? null : (c.ParentId ?? c.Id);
        }
    }
}
