/*
 * Maps SalesDiscountTorel, a link row that joins one sales discount to one order template through
 * two foreign keys.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class SalesDiscountTorelMapping : BaseMap<SalesDiscountTorel>
    {
        public SalesDiscountTorelMapping()
            : base(621, Cluster.VersionId_1)
        {
            Table("`T0621_SALESDISCOUNT_TOREL`");
            Schema("dbo");

            // Both ends are fetched by outer join in the same query, so loading a link also loads
            // its discount and its template.
            References(x => x.SalesDiscount).Class(typeof(SalesDiscount)).Column("ID_0620_SALESDISCOUNT").Fetch.Join();
            References(x => x.ToTemplate).Class(typeof(ToTemplate)).Column("ID_0650_TOTEMPLATE").Fetch.Join();
        }
    }
}
