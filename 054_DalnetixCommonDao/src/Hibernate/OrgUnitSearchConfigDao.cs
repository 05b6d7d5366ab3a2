/*
 * Exposes the inherited HibernateDao access for OrgUnitSearchConfig, adding no queries.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class OrgUnitSearchConfigDao : HibernateDao<OrgUnitSearchConfig>, IOrgUnitSearchConfigDao
{
}
