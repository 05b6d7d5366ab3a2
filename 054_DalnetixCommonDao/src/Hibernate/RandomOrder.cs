/*
 * Orders criteria results randomly by emitting newid() as the ORDER BY expression instead of a
 * property.
 */
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;

namespace Dalnetix.Common.Dao.Hibernate
{    
    public class RandomOrder : Order
    {
        public RandomOrder() : base("", true) { }

        public override SqlString ToSqlString(ICriteria criteria, ICriteriaQuery criteriaQuery)
        {
            return new SqlString("newid()");
        }
    }

}
