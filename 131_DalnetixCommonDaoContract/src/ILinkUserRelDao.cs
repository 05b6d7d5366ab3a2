/*
 * Adds a LinkUserRel listing for one user id, with an optional type id that defaults to null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ILinkUserRelDao : IDao<LinkUserRel>
    {
        IList<LinkUserRel> FindByUserAndType(Guid user, Guid? type = null);
    }
}
