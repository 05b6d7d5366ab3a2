/*
 * Maps rows of the TOVALUE_DELIVERY table (number 658) to TOvalueDeliveryVO objects, one column at
 * a time through PopulateColumn for the inherited PopulateVO. Saving is not supported and throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.TransferOrder
{
    public class TOvalueDeliveryDO : BaseDOgeneric<TOvalueDeliveryDO, TOvalueDeliveryVO>
    {
        protected override int TableNo
        {
            get { return 658; }
        }

        protected override string TableName
        {
            get { return "TOVALUE_DELIVERY"; }
        }

        public override void PopulateColumn(TOvalueDeliveryVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                // BaseColumns
                case "ID_0658":
                    vo.Id = (Guid) value;
                    break;
                case "ID_0653_TOVALUE":
                    // The parent TO value is kept as a bare Guid rather than as an object.
                    vo.ToValueId = (Guid) value;
                    break;
                case "DATE_0658":
                    // The value is turned into text and parsed back, so the result follows
                    // DateTime.Parse's rules for the current culture.
                    vo.Date = DateTime.Parse(value.ToString());
                    break;
                case "AMOUNT_0658":
                    // Unboxing with (int) needs the column to arrive as a 32-bit integer; any
                    // other numeric type throws InvalidCastException.
                    vo.Amount = (int) value;
                    break;
                case "RETURNED_AMOUNT_0658":
                    vo.ReturnedAmount = (int) value;
                    break;
                case "NOTE_0658":
                    vo.Note = (String) value;
                    break;
                case "IDNO1_0658":
                    vo.IdNo1 = (String) value;
                    break;
                case "ID_0023_DELIVERYTYPE":
                    // The id and key columns both fill the same TypeVO. ??= creates it only once,
                    // so the two columns can arrive in either order and the second one does not
                    // replace the object the first one filled.
                    vo.DeliveryType ??= new TypeVO();

                    vo.DeliveryType.Id = (Guid) value;
                    break;
                case "KEY_0023":
                    vo.DeliveryType ??= new TypeVO();
                    vo.DeliveryType.TypeKey = (String) value;
                    break;
                case "RETURN_NUMBER_0658":
                    vo.ReturnNumber = (String) value;
                    break;
                case "REASON_0658":
                    vo.Reason = (String) value;
                    break;
                case "ALBORIGEN_0658":
                    vo.Alborigen = (String) value;
                    break;
                case "ORIGIN_NAME_0658":
                    vo.OriginName = (String) value;
                    break;
                case "BOX_NO_0658":
                    vo.BoxNumber = (String) value;
                    break;
                case "BATCH_0658":
                    vo.Batch = (String) value;
                    break;
                case "EXPIRYDATE_0658":
                    // The expiry date is parsed the same way as DATE_0658, going through its text
                    // form.
                    vo.ExpiryDate = DateTime.Parse(value.ToString());
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(TOvalueDeliveryVO values)
        {
            throw new NotSupportedException();
        }
    }
}
