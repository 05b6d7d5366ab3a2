/*
 * Declares data access for ContractNote records via the generic IDao. Notes can be looked up by
 * contract alone or by contract and state id.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface IContractNoteDao : IDao<ContractNote>
    {
        IList<ContractNote> FindByContract(Guid contractId);

        IList<ContractNote> FindByContractAndState(Guid contractId, Guid stateId);
    }
}
