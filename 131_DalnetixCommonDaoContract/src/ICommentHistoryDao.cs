/*
 * Extends IDao<CommentHistory> with a listing of history rows for one comment id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICommentHistoryDao : IDao<CommentHistory>
    {
        IList<CommentHistory> ListForComment(Guid commentId);
    }
}
