/*
 * Maps WarehouseTransactionItem to table T3711_WHTRANSACTIONITEM: eight scalar columns plus three
 * required many-to-one links, to a product, a product batch and the owning transaction.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class WarehouseTransactionItemMapping : BaseMap<WarehouseTransactionItem>
    {
        public WarehouseTransactionItemMapping()
            : base(3711u, Cluster.VersionId_1, true, true)
        {
            Table("`T3711_WHTRANSACTIONITEM`");
            Schema("dbo");

            Map(x => x.Amount, "AMOUNT_3711");
            Map(x => x.Batch, "BATCH_3711");
            // ExpirationDate goes through the custom UtcDateTimeTypeWithConversion type instead of
            // the default DateTime mapping.
            Map(x => x.ExpirationDate, "EXPIRATIONDATE_3711").CustomType(typeof(UtcDateTimeTypeWithConversion));
            Map(x => x.Idno1, "IDNO1_3711");
            Map(x => x.Idno2, "IDNO2_3711");
            Map(x => x.Idno3, "IDNO3_3711");
            Map(x => x.Price, "PRICE_3711");
            Map(x => x.SapNumber, "SAPNUMBER_3711");

            // Not.Nullable makes each of these three links required; Fetch.Select loads each
            // referenced row with a separate SELECT rather than a join.
            References(x => x.Product).Class(typeof(Common.Domain.Product)).Not.Nullable().Column("ID_0600_PRODUCT").Fetch.Select();
            References(x => x.WarehouseTransaction).Class(typeof(WarehouseTransaction)).Not.Nullable().Column("ID_3710_WHTRANSACTION").Fetch.Select();
            References(x => x.Productbatch).Class(typeof(ProductBatch)).Not.Nullable().Column("ID_0613_PRODUCTBATCH").Fetch.Select();
        }
    }
}
