/*
 * Read-only contract shape with owner, state, type and parent, where the parent is given both as a
 * Guid and as a nested IContractVO.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    public interface IContractVO
    {
        Guid Id { get; }
        IUserVO Owner { get; }
        Guid ParentContractId { get; }
        IContractVO ParentContract { get; }
        ITypeVO State { get; }
        ITypeVO Type { get; }
    }
}
