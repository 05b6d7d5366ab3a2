/*
 * Extends IDao<LinkBeitypeRel> with a listing by a single Guid named personType.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{

    public interface ILinkBeitypeRelDao : IDao<LinkBeitypeRel>
    {
        IList<LinkBeitypeRel> FindByPerson(Guid personType);
    }
}
