/*
 * Declares data access for CoTypeInGroup records through the generic IDao, adding one lookup that
 * takes a list of group ids and returns matching rows.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICoTypeInGroupDao : IDao<CoTypeInGroup>
    {
        IList<CoTypeInGroup> FindByGroups(IList<Guid> grps);
    }
}
