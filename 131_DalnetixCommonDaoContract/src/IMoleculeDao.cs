using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Molecules; the generic data access is all its callers need.
    /// </summary>
    public interface IMoleculeDao : IDao<Molecule>
    {
    }
}
