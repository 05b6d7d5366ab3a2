using Dalnetix.Core.Dao;
using Dalnetix.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    /// <summary>
    /// Data access for contract type details; only the generic operations.
    /// </summary>
    public interface ICoTypeDetailDao : IDao<CoTypeDetail>
    {
    }
}
