/*
 * Maps StockInfo onto the dbo stock table. For each product and distributor it records a dated
 * stock figure, market movement quantities, a batch and its expiry date.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class StockInfoMapping : BaseMap<StockInfo>
    {
        public StockInfoMapping()
            : base(5030, Cluster.VersionId_1)
        {
            Table("`T5030_WHOLESALERSTOCK`");
            Schema("dbo");

            // Both date columns go through UtcDateTimeTypeWithConversion instead of the default
            // DateTime mapping.
            Map(x => x.Date, "DATE_5030").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Stock, "STOCK_5030");
            Map(x => x.ToMarket, "TOMARKET_5030");
            Map(x => x.InMarket, "INMARKET_5030");
            Map(x => x.OutMarket, "OUTMARKET_5030");
            Map(x => x.Batch, "BATCH_5030");
            Map(x => x.ExpiryDate, "EXPIRATION_5030").CustomType<UtcDateTimeTypeWithConversion>();

            // Product and distributor are joined into the same query, so each stock row arrives
            // with both already loaded.
            References(x => x.Product).Class(typeof(Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Join();
            References(x => x.Distributor).Class(typeof(Common.Domain.Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Join();
        }
    }
}
