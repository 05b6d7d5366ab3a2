/*
 * Lists Comment threads for the given root ids and finds a comment's root id, which may be null.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICommentDao : IDao<Comment>
    {
        IList<Comment> ListThreads(IEnumerable<Guid> rootIds);

        Guid? FindRootId(Guid commentId);
    }
}
