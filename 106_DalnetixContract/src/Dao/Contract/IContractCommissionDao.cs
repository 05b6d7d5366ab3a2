/*
 * Declares data access for ContractCommission records via the generic IDao: a detail load, plus a
 * list, an amount and a count for one contract.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface IContractCommissionDao : IDao<ContractCommission>
    {
        ContractCommission GetDetail(Guid id);
        /// <summary>
        /// types defaults to null here and in GetAmount and GetCount, so all three accept the same
        /// optional type list for a contract.
        /// </summary>
        IList<ContractCommission> ListForContract(Guid contractId, List<Guid> types = null);
        decimal GetAmount(Guid contractId, List<Guid> types = null);
        int GetCount(Guid contractId, List<Guid> types = null);
    }
}
