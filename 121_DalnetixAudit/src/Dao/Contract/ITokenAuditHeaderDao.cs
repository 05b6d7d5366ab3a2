using Dalnetix.Audit.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Audit.Dao.Contract
{
    /// <summary>
    /// Token audit headers; the generic data access is all the token audit service needs.
    /// </summary>
    public interface ITokenAuditHeaderDao : IDao<TokenAuditHeader>
    {
    }
}
