/*
 * Searches data owner records by role ids and group ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DataOwnerDao : HibernateDao<DataOwnerDomain>, IDataOwnerDao
    {
        /// <summary>
        /// A null or empty list skips its filter, and both lists must match when both are given.
        /// With neither list, the query returns every row, since no Flag condition is applied.
        /// </summary>
        public IList<DataOwnerDomain> SearchBy(IList<Guid> roles, IList<Guid> groups = null)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<DataOwnerDomain>();
            if (roles != null && roles.Count > 0)
            {
                criteria.Add(Restrictions.In("Role.Id", roles.ToArray()));
            }
            if (groups != null && groups.Count > 0)
            {
                criteria.Add(Restrictions.In("Group.Id", groups.ToArray()));
            }
            return criteria.List<DataOwnerDomain>();
        }
    }
}
