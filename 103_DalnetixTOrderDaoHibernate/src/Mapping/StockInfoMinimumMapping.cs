/*
 * Maps StockInfoMinimum onto its dbo table: a minimum stock, an alert level and a
 * minimum-to-unlock value for each product and distributor.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class StockInfoMinimumMapping : BaseMap<StockInfoMinimum>
    {
        public StockInfoMinimumMapping()
            : base(5031, Cluster.VersionId_3)
        {
            Table("`T5031_WHOLESALERSTOCKMIN`");
            Schema("dbo");

            Map(x => x.MinStock, "MIN_5031");
            Map(x => x.AllertLevel, "ALERTLEVEL_5031");
            Map(x => x.MinToUnlock, "MINTOUNLOCK_5031");

            // Product and distributor are fetched by outer join with the row rather than by
            // separate SELECTs.
            References(x => x.Product).Class(typeof(Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Join();
            References(x => x.Distributor).Class(typeof(Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Join();
        }
    }
}
