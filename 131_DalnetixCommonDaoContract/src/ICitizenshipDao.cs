/*
 * Extends IDao<Citizenship> with a listing of Citizenship rows for one person id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICitizenshipDao : IDao<Citizenship>
    {
        IList<Citizenship> GetByPerson(Guid personId);
    }
}
