/*
 * Persists issue comments through the generic Hibernate-backed DAO and adds no members of its own.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Domain;

namespace Dalnetix.Issues.Dao
{
    public class IssueCommentDao : HibernateDao<IssueComment>, IIssueCommentDao
    {

    }
}
