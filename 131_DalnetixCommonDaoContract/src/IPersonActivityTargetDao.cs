using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// Activity targets that are persons.
    /// </summary>
    public interface IPersonActivityTargetDao : IDao<PersonActivityTarget>
    {
    }
}
