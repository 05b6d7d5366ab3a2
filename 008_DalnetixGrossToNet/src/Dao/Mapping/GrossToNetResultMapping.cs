/*
 * Maps one gross-to-net result row, linking sales data to a discount item and recording its
 * discount and amount.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class GrossToNetResultMapping : BaseMap<GrossToNetResult>
    {
        public GrossToNetResultMapping()
            : base(690, 0, false, true)
        {
            Table("`T0690_GROSSTONET`");
            Schema("dbo");

            References(x => x.SalesData).Class(typeof(SalesData)).Column("ID_5000_SALESDATA").Fetch.Select();
            References(x => x.DiscountItem).Class(typeof(G2NDiscountItem)).Column("ID_0685_G2N_DISCOUNT_ITEM").Fetch.Select();

            Map(x => x.Discount,                "DISCOUNT_0690");
            Map(x => x.Amount,			        "AMOUNT_0690");
            // These two ids are mapped as plain values rather than references, so loading a result
            // gives only the numbers and no related entities to navigate.
            Map(x => x.TOValueId,               "ID_0653_TOVALUE");
            Map(x => x.WarehouseTransactionItemId,   "ID_3711_WHTRANSACTIONITEM");
        }
    }
}
