using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Activity targets that are institutions.
    /// </summary>
    public interface IInstitutionActivityTargetDao : IDao<InstitutionActivityTarget>
    {
    }
}
