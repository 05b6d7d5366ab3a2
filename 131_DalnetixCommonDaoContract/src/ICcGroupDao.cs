using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Cost center groups; the generic data access is all its callers need.
    /// </summary>
    public interface ICcGroupDao : IDao<CcGroup>
    {
    }
}
