using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Links between activity types and roles.
    /// </summary>
    public interface IActivityTypeRoleDao : IDao<ActivityTypeRole>
    {
        /// <summary>
        /// Looks up by role name and returns DramerexType rows, not ActivityTypeRole rows.
        /// </summary>
        IList<Dalnetix.Common.Domain.DramerexType> FindByRole(string role);

        IList<ActivityTypeRole> FindByRoleId(Guid id);
    }
}
