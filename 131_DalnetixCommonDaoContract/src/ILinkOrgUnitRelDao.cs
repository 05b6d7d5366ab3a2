/*
 * Adds a LinkOrgUnitRel listing for one person id, narrowed by a list of perou ids.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ILinkOrgUnitRelDao : IDao<LinkOrgUnitRel>
    {
        IList<LinkOrgUnitRel> FindByPerson(Guid person, IList<Guid> perou);
    }
}
