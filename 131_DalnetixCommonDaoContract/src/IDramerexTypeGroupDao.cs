using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Groups of DramerexTypes; the generic data access is all its callers need.
    /// </summary>
    public interface IDramerexTypeGroupDao : IDao<DramerexTypeGroup>
    {
    }
}
