/*
 * Gives CoTypeDetail entities the generic HibernateDao data access and adds no queries of its own.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;

namespace Dalnetix.Contract.Dao
{
    public class CoTypeDetailDao : HibernateDao<CoTypeDetail>, ICoTypeDetailDao
    {
    }
}
