using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    /// <summary>
    /// Data access for discount comments; only the generic operations.
    /// </summary>
    public interface IG2NDiscountCommentDao : IDao<G2NDiscountComment>
    {
    }
}
