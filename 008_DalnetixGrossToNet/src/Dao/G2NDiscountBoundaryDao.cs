/*
 * Gives G2NDiscountBoundary entities their persistence through the generic Hibernate data-access
 * base, with no queries of its own.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NDiscountBoundaryDao : HibernateDao<G2NDiscountBoundary>, IG2NDiscountBoundaryDao
    { }
}
