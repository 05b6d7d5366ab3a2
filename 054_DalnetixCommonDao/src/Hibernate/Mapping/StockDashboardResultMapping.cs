/*
 * Maps the StockDashboardResult read model onto flat columns. Distributor and product data are
 * plain scalar values, not entity references, so loading a row pulls in no other entities.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class StockDashboardResultMapping : ClassMap<StockDashboardResult>
    {
        public StockDashboardResultMapping()
        {
            // No Table or Schema call is made here, so FluentNHibernate falls back to its default
            // naming for the table.
            Id(x => x.Id, "ID");
            // Distributor
            Map(x => x.DistributorId, "ID_5010_PARENT");
            Map(x => x.DistributorName, "NAME_5010_PARENT");
            Map(x => x.DistributorKey, "KEY_5010_PARENT");
            // Product
            Map(x => x.ProductId, "ID_0600");
            Map(x => x.ProductName, "NAME_0600");

            Map(x => x.Date, "DATE_5030");
            Map(x => x.Stock, "STOCK");
            Map(x => x.ChangeDate, "CHANGEDATE_0001");
            Map(x => x.Batch, "BATCH_5030");
            Map(x => x.ExpiryDate, "EXPIRATION_5030");
        }
    }
}
