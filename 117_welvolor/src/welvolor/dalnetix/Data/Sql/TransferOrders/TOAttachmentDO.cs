/*
 * Maps rows of table 177, a named attachment tied to a transfer order instance and a binary data
 * record, to and from TOAttachmentVO. Unlike the relation objects, it keeps its two foreign keys
 * as plain Guids rather than wrapping them in VOs.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    public class TOAttachmentDO : BaseDOgeneric<TOAttachmentDO, TOAttachmentVO>
    {
        protected override int TableNo { get { return 177; } }
        protected override String TableName { get { return "TO_ATTACHMENT"; } }

        /// <summary>
        /// The key columns must hold Guids because the cast throws on DBNull. The name is read
        /// through ToString, so it needs no cast.
        /// </summary>
        public override void PopulateColumn(TOAttachmentVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0177":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0651_TOINSTANCE":
                    vo.ToInstanceId = (Guid)value;
                    break;
                case "ID_9140_BINARYDATA":
                    vo.BinaryDataId = (Guid)value;
                    break;
                case "NAME_0177":
                    vo.Name = value.ToString();
                    break;
            }
        }



        /// <summary>
        /// The name is sent as NVarChar sized 255. The id is passed as InputOutput so that a value
        /// set by the procedure can be read back.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(TOAttachmentVO values)
        {
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0177", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, getParameterValue(values.ToInstanceId)),
                SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, getParameterValue(values.BinaryDataId)),
                SqlHelper.createSqlParameter("@NAME_0177", SqlDbType.NVarChar, 255, values.Name)
            };
        }
    }
}
