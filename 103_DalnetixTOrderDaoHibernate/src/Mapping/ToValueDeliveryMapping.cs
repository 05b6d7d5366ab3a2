/*
 * Maps ToValueDelivery rows in T0658_TOVALUE_DELIVERY. Each row is tied to one ToValue and a
 * DramerexType delivery type, plus plain columns for the date, amounts, notes, return data,
 * origin, box, batch and expiry.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToValueDeliveryMapping : BaseMap<ToValueDelivery>
    {
        public ToValueDeliveryMapping()
            : base(0x292, 1, true, true)
        {
            Table("`T0658_TOVALUE_DELIVERY`");
            Schema("dbo");
            References(x => x.ToValue)
                .Class(typeof(ToValue))
                .Column("ID_0653_TOVALUE")
                .Fetch.Select();
            // DeliveryType uses the same DramerexType lookup as ToTemplate's FSM and template
            // types, each through its own ID_0023 column.
            References(x => x.DeliveryType)
                .Class(typeof(DramerexType))
                .Column("ID_0023_DELIVERYTYPE")
                .Fetch.Select();
            // Date is the only column in this mapping read and written through
            // UtcDateTimeTypeWithConversion. ExpiryDate below uses the default type for its
            // property.
            Map(x => x.Date, "DATE_0658")
                .CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Amount, "AMOUNT_0658");
            Map(x => x.ReturnedAmount, "RETURNED_AMOUNT_0658");
            Map(x => x.Note, "NOTE_0658");
            Map(x => x.IdNo1, "IDNO1_0658");
            Map(x => x.ReturnNumber, "RETURN_NUMBER_0658");
            Map(x => x.OriginName, "ORIGIN_NAME_0658");
            Map(x => x.Reason, "REASON_0658");
            Map(x => x.Alborigen, "ALBORIGEN_0658");
            Map(x => x.BoxNumber, "BOX_NO_0658");
            Map(x => x.Batch, "BATCH_0658");
            Map(x => x.ExpiryDate, "EXPIRYDATE_0658");
        }
    }
}
