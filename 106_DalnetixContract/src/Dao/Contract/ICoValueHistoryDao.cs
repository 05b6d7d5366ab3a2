/*
 * Declares data access for CoValueHistory records through the generic IDao, adding one query that
 * takes a contract id, a field id and a type id.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using System;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICoValueHistoryDao : IDao<CoValueHistory>
    {
        IList<CoValueHistory> GetHistoryItems(Guid contractId, Guid filedId, Guid typeId);
    }
}
