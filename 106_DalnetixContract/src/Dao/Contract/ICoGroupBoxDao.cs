/*
 * Declares data access for CoGroupBox records that returns flattened CoGroupBoxFlatObject rows for
 * a contract filtered by role ids, in two overloads.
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
    public interface ICoGroupBoxDao : IDao<CoGroupBox>
    {
        IList<CoGroupBoxFlatObject> GetCoGroupBoxForContractAndRigths(ContractDomain contractDomain, List<Guid> roles);

        /// <summary>
        /// Here contract, state and type are passed separately and each may be null, unlike the
        /// overload taking a whole ContractDomain.
        /// </summary>
        IList<CoGroupBoxFlatObject> GetCoGroupBoxForContractAndRigths(Guid? contract, Guid? coState, Guid? coType, List<Guid> roles);
    }
}
