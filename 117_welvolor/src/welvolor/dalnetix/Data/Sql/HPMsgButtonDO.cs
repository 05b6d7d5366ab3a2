/*
 * Maps message-button rows to HPMsgButtonVO and builds the parameters needed to save one. It plugs
 * into BaseDOgeneric through its table number, table name, column mapper and save-parameter hook.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;


namespace welvolor.dalnetix.Data.Sql
{
    public class HPMsgButtonDO: BaseDOgeneric<HPMsgButtonDO, HPMsgButtonVO>
    {
        protected override int TableNo { get { return 906; } }

        protected override string TableName { get { return "MSGBUTTON"; } }

        /// <summary>
        /// Called with one column name and value at a time; unknown names are ignored, and the
        /// message is kept as a stub holding only its identifier.
        /// </summary>
        public override void PopulateColumn(HPMsgButtonVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0906":
                    vo.Id= (Guid)value;
                    break;
                case "KEY_0906":
                    vo.Key = (string)value;
                    break;
                case "TEXT_0906":
                    vo.Text = (string  )value;
                    break;
                case "ID_0900_MESSAGE":
                    vo.Message = new HPmessageVO((Guid) value);
                   break;
                default: break;
            }
        }

        /// <summary>
        /// Message must be set, because its Id is read; key and text are sent as NVarChar of size
        /// 1000.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(HPMsgButtonVO values)
        {
            return new List<SqlParameter>
           {
            SqlHelper.createSqlParameter("@ID_0906", SqlDbType.UniqueIdentifier, values.Id),
            SqlHelper.createSqlParameter("@ID_0900_MESSAGE", SqlDbType.UniqueIdentifier, values.Message.Id),
            SqlHelper.createSqlParameter("@KEY_0906", SqlDbType.NVarChar, 1000, values.Key),
            SqlHelper.createSqlParameter("@TEXT_0906", SqlDbType.NVarChar, 1000, values.Text)
           };
        }
    }
}
