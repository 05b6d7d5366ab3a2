/*
 * Contract data with its id, parent reference and id, owner, type and state; all are settable.
 */
using System;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    public class ContractVO : IContractVO
    {
        public Guid Id { get; set; }

        public Guid ParentContractId { get; set; }
        public IContractVO ParentContract { get; set; }
        public IUserVO Owner { get; set; }
        public ITypeVO Type { get; set; }
        public ITypeVO State { get; set; }
    }
}
