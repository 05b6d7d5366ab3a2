/*
 * Maps ToValue to T0653_TOVALUE. Prices, discounts, piece counts and voucher data are plain
 * columns. It also has many-to-one references to Product, ToInstance, ToItem, a
 * WarehouseTransactionItem, two SalesDiscounts and a delivery status. Each reference uses
 * Fetch.Select, so linked rows come from separate selects instead of joins. ToValueDelivery points
 * back here through ID_0653_TOVALUE.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToValueMapping : BaseMap<ToValue>
    {
        public ToValueMapping()
            : base(0x28D, 1, true, true)
        {
            Table("`T0653_TOVALUE`");
            Schema("dbo");
            Map(x => x.Value, "VALUE_0653");
            Map(x => x.Price, "PRICE_0653");
            Map(x => x.Currency, "CURRENCY_0653");
            Map(x => x.Discount, "DISCOUNT_0653");
            Map(x => x.DiscountNonleg, "DISCOUNT_NONLEG_0653");
            Map(x => x.FreePieces, "FREE_PIECES_0653");
            Map(x => x.ReturnPieces, "RETURNPIECES_0653");
            Map(x => x.ReturnPrice, "RETURNPRICE_0653");
            Map(x => x.CashDiscount, "CASHDISCOUNT_0653");
            Map(x => x.StoredDiscount, "STOREDDISCOUNT_0653");
            Map(x => x.Profit, "PROFIT_0653");
            Map(x => x.Pieces2, "PIECES2_0653");
            Map(x => x.Pieces3, "PIECES3_0653");
            Map(x => x.Pieces4, "PIECES4_0653");
            Map(x => x.Voucher, "VOUCHER_0653");
            // VoucherDate is the only value here converted through UtcDateTimeTypeWithConversion;
            // every other column uses its property's default type.
            Map(x => x.VoucherDate, "VOUCHER_DATE_0653")
                .CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.VoucherReportedByPharmacy, "VOUCHER_REPORTED_BY_PHARMACY_0653");
            // The qualified name Common.Domain.Product resolves through the enclosing Dalnetix
            // namespace to Dalnetix.Common.Domain.Product.
            References(x => x.Product)
                .Class(typeof(Common.Domain.Product))
                .Column("ID_0600_PRODUCT")
                .Fetch.Select();
            References(x => x.ToInstance)
                .Class(typeof(ToInstance))
                .Column("ID_0651_TOINSTANCE")
                .Fetch.Select();
            References(x => x.ToItem)
                .Class(typeof(ToItem))
                .Column("ID_0652_TOITEM")
                .Fetch.Select();
            // The referenced class comes from the Warehouse contract namespace, linking this row
            // to a warehouse transaction item.
            References(x => x.WarehouseTransactionItem)
                .Class(typeof(WarehouseTransactionItem))
                .Column("ID_3711_WHTRANSACTIONITEM")
                .Fetch.Select();
            // Each distributor action code column sits next to its own SalesDiscount reference.
            // The two references use separate key columns but the same SalesDiscount class.
            Map(x => x.DistributorActionCode, "DISTRIBUTOR_ACTION_CODE_0653");
            References(x => x.SalesDiscount)
                .Class(typeof(SalesDiscount))
                .Column("ID_0620_SALESDISCOUNT")
                .Fetch.Select();
            Map(x => x.DistributorActionCode2, "DISTRIBUTOR_ACTION_CODE2_0653");
            References(x => x.SalesDiscount2)
                .Class(typeof(SalesDiscount))
                .Column("ID_0620_SALESDISCOUNT2")
                .Fetch.Select();
            Map(x => x.Discount3, "DISCOUNT3_0653");
            Map(x => x.DiscountNolegEdited, "DISCOUNT_NONLEG_EDITED_0653");
            // Delivery status is a DramerexType reference, the same lookup type used for template and
            // delivery types, and is loaded by a separate select.
            References(x => x.DeliveryStatus)
                .Class(typeof(DramerexType))
                .Column("ID_0023_DELIVERYSTATUS")
                .Fetch.Select();
        }
    }
}
