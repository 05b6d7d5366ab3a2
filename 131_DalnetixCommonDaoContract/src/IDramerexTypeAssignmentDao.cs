/*
 * Adds a search of DramerexTypeAssignment rows by type id, limited to a list of group ids.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IDramerexTypeAssignmentDao : IDao<DramerexTypeAssignment>
    {
        IList<DramerexTypeAssignment> SearchAssignment(Guid typeid, List<Guid> groups);
    }
}
