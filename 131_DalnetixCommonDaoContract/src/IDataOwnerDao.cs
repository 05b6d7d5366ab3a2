/*
 * Extends IDao<DataOwnerDomain> with a search by role ids and an optional list of group ids.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IDataOwnerDao : IDao<DataOwnerDomain>
    {
        IList<DataOwnerDomain> SearchBy(IList<Guid> roles, IList<Guid> groups = null);
    }
}
