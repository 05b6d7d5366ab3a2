using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    /// <summary>
    /// Data access for discount boundaries; only the generic operations.
    /// </summary>
    public interface IG2NDiscountBoundaryDao : IDao<G2NDiscountBoundary>
    {
    }
}
