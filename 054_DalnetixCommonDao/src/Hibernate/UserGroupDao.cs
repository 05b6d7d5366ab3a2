/*
 * Reads group memberships and groups, keeping only rows whose Flag is Active in each query.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserGroupDao : HibernateDao<UserGroup>, IUserGroupDao
    {
        [Transaction(ReadOnly = true)]
        public IList<UserGroup> GetGroups(Guid userid)
        {
            // Returns the user's active membership rows rather than Group entities, so callers
            // reach each group through its row.
            return DoGetSession().CreateCriteria<UserGroup>()
                    .Add(Restrictions.Where<UserGroup>(x => x.User.Id == userid))
                    .Add(Restrictions.Where<UserGroup>(x => x.Flag == ObjectState.Active))
                    .List<UserGroup>();
        }

        public IList<UserGroup> GetGroupsByGroupId(Guid grpid)
        {
            // Lists the same kind of rows from the group side, giving the active members of one
            // group. Unlike the other two methods, it has no Transaction attribute.
            return DoGetSession().CreateCriteria<UserGroup>()
                    .Add(Restrictions.Where<UserGroup>(x => x.Group.Id == grpid))
                    .Add(Restrictions.Where<UserGroup>(x => x.Flag == ObjectState.Active))
                    .List<UserGroup>();
        }


        [Transaction(ReadOnly = true)]
        public IList<Group> GetGroupByName(string groupName)
        {
            // Queries Group directly by exact name and returns a list, so several active groups
            // sharing a name all come back.
            return DoGetSession()
                    .CreateCriteria<Group>()
                    .Add(Restrictions.Where<Group>(x => x.Name == groupName))
                    .Add(Restrictions.Where<Group>(x => x.Flag == ObjectState.Active))
                    .List<Group>();
        }
    }
}
