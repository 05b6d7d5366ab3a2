/*
 * Removes the active user entries linked to one search configuration.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using System;
using System.Linq;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserSearchConfigDao : HibernateDao<UserSearchConfig>, IUserSearchConfigDao
    {
        public void DeleteAll(Guid searchconfig)
        {
            // Each match goes to Delete separately, and with no match nothing is deleted.
            foreach (var item in GetActive().Where(x => x.SearchConfig.Id == searchconfig))
            {
                Delete(item);
            }
        }
    }
}
