/*
 * Adds no queries of its own: HibernateDao supplies everything behind IDramerexTypeGroupDao for
 * DramerexTypeGroup.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class DramerexTypeGroupDao : HibernateDao<DramerexTypeGroup>, IDramerexTypeGroupDao
    {
    }
}
