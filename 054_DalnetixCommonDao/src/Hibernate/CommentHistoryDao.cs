/*
 * Lists the active history entries of one comment, oldest first by Adddate.
 */
using System;
using System.Collections.Generic;

using NHibernate.Criterion;
using NHibernate.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CommentHistoryDao : HibernateDao<CommentHistory>, ICommentHistoryDao
    {
        public IList<CommentHistory> ListForComment(Guid commentId)
        {
            // An unknown comment id gives an empty list, and entries that share an Adddate come
            // back in no defined order.
            return DoGetSession()
                .CreateCriteria<CommentHistory>()
                .Add(Restrictions.Eq("CommentId", commentId))
                .AddActiveFlag()
                .AddOrder(Order.Asc("Adddate"))
                .List<CommentHistory>();
        }
    }
}
