/*
 * Describes warehouse operations to the generic base class. It supplies the table number 3730 and
 * the name WHOPERATION, a mapper that copies one column value at a time onto WarehouseOperationVO,
 * and the parameter list used to save one.
 */
using System;
using System.Collections.Generic;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;
namespace dalnetix.Data.Sql.Warehouse
{
    public class WarehouseOperationDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<WarehouseOperationDO, WarehouseOperationVO>
    {
        protected override int TableNo
        {
            get
            {
                return 3730;
            }
        }

        protected override string TableName
        {
            get
            {
                return "WHOPERATION";
            }
        }

        /// <summary>
        /// Receives one column name and value per call and ignores names it does not know. The text
        /// fields use ToString, so any value type ends up as a string.
        /// </summary>
        public override void PopulateColumn(WarehouseOperationVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3730":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_3730":
                    vo.Name = value.ToString();
                    break;
                case "CODE_3730":
                    vo.Code = value.ToString();
                    break;
                case "DESC_3730":
                    vo.Desc = value.ToString();
                    break;
                case "IMMEDIATEPROCESSING_3730":
                    // The three flags go through getBooleanValue rather than a direct cast.
                    vo.ImmediateProcessing = getBooleanValue(value);
                    break;
                case "ALLOWRECEIPTCONFIRM1_3730":
                    vo.AllowReceiptConfirm1 = getBooleanValue(value);
                    break;
                case "ALLOWRECEIPTCONFIRM2_3730":
                    vo.AllowReceiptConfirm2 = getBooleanValue(value);
                    break;
            }
        }


        protected override List<SqlParameter> PrepareSaveParameters(WarehouseOperationVO values)
        {
            // The id is input-output so the procedure can return one. Empty Name, Code and Desc
            // are sent as null, which needs those strings to be non-null because Equals is called
            // on them. Their sizes are 30, 10 and 250 characters.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_3730", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@NAME_3730", SqlDbType.NVarChar, 30, (values.Name.Equals("")?null:values.Name)),
                SqlHelper.createSqlParameter("@CODE_3730", SqlDbType.NVarChar, 10, (values.Code.Equals("")?null:values.Code)),
                SqlHelper.createSqlParameter("@DESC_3730", SqlDbType.NVarChar, 250, (values.Desc.Equals("")?null:values.Desc)),
                SqlHelper.createSqlParameter("@IMMEDIATEPROCESSING_3730", SqlDbType.Bit, values.ImmediateProcessing),
                SqlHelper.createSqlParameter("@ALLOWRECEIPTCONFIRM1_3730", SqlDbType.Bit, values.AllowReceiptConfirm1),
                SqlHelper.createSqlParameter("@ALLOWRECEIPTCONFIRM2_3730", SqlDbType.Bit, values.AllowReceiptConfirm2),
            };
        }
    }
}
