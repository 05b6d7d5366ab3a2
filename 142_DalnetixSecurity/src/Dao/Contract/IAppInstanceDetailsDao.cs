/*
 * Data access contract for AppInstanceDetails records, adding nothing to IDao.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Security.Domain;

namespace Dalnetix.Security.Dao.Contract
{
    public interface IAppInstanceDetailsDao : IDao<AppInstanceDetails>
    {
    }
}
