/*
 * Gives G2NDiscountComment entities their persistence through the generic Hibernate data-access
 * base, adding no members.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Dao.Contract;

namespace Dalnetix.GrossToNet.Dao
{
    public class G2NDiscountCommentDao : HibernateDao<G2NDiscountComment>, IG2NDiscountCommentDao
    {
    }
}
