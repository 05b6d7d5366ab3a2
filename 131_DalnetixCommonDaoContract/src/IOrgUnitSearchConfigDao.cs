using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Search configurations assigned to org units.
    /// </summary>
    public interface IOrgUnitSearchConfigDao : IDao<OrgUnitSearchConfig>
    {
    }
}
