/*
 * Maps rows of the DATACHECK_DATA table, which holds chunks of data belonging to one check run
 * item, and reads them back as individual data items. PopulateColumn and PrepareSaveParameters
 * convert between the table and DataCheckRunItemDataVO. GetData calls a stored procedure for one
 * run item and data type and turns each returned row into a DataCheckRunItemDataItem through the
 * private Populate. Populate reads its own short column names rather than the table's column
 * names.
 */
using welvolor.dalnetix.Data.Sql;
using Dalnetix.WinClient.DataCheck.Value;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckRunItemDataDO : BaseDOgeneric<DataCheckRunItemDataDO, DataCheckRunItemDataVO>
    {
        protected override int TableNo { get { return 187; } }
        protected override string TableName { get { return "DATACHECK_DATA"; } }

        public override void PopulateColumn(DataCheckRunItemDataVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0187": vo.Id = (Guid)value; break;
                case "ID_0188_DATACHECK_RUN_ITEM": vo.RunItem = new DataCheckRunItemVO { Id = (Guid)value }; break;
                case "DATA_0187": vo.Data = (string)value; break;
                // The type text is parsed ignoring case, so a value such as "client" matches a
                // member named Client.
                case "TYPE_0187": vo.Type = (ItemDataType)Enum.Parse(typeof(ItemDataType), (string)value, true); break;
                // Parsing through ToString lets ITEMCOUNT_0187 and CHUNKNO_0187 arrive either as
                // numbers or as numeric text.
                case "ITEMCOUNT_0187": vo.ItemCount = int.Parse(value.ToString()); break;
                case "CHUNKNO_0187": vo.ChunkNo = int.Parse(value.ToString()); break;
            }
        }

        protected override List<Microsoft.Data.SqlClient.SqlParameter> PrepareSaveParameters(DataCheckRunItemDataVO values)
        {
            return new List<Microsoft.Data.SqlClient.SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0187", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0188_DATACHECK_RUN_ITEM", SqlDbType.UniqueIdentifier, getParameterValue(values.RunItem)),
                SqlHelper.createSqlParameter("@DATA_0187", SqlDbType.Xml, values.Data),
                SqlHelper.createSqlParameter("@TYPE_0187", SqlDbType.VarChar, 20, values.Type),
                SqlHelper.createSqlParameter("@ITEMCOUNT_0187", SqlDbType.Int, values.ItemCount),
                SqlHelper.createSqlParameter("@CHUNKNO_0187", SqlDbType.Int, values.ChunkNo)
            };
        }

        /// <summary>
        /// The run item itself goes through getParameterValue to become the id parameter.
        /// </summary>
        public List<DataCheckRunItemDataItem> GetData(DataCheckRunItemVO item, ItemDataType type)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> l = new List<Microsoft.Data.SqlClient.SqlParameter>();
            l.Add(SqlHelper.createSqlParameter("@ID_0188_DATACHECK_RUN_ITEM", SqlDbType.UniqueIdentifier, getParameterValue(item)));
            l.Add(SqlHelper.createSqlParameter("@TYPE_0187", SqlDbType.VarChar, 20, type));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0187_DATACHECK_DATA_getData", l.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // When there is no dataset or no table, the method returns null rather than an empty
            // list, so callers must check for null.
            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }
            List<DataCheckRunItemDataItem> items = new List<DataCheckRunItemDataItem>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataCheckRunItemDataItem vo = new DataCheckRunItemDataItem();
                Populate(vo, dr);
                items.Add(vo);
            }
            return items;
        }

        /// <summary>
        /// Walks every column of the row and copies only the five known names. A column holding
        /// DBNull is skipped, so that property keeps the value it had on a new item.
        /// </summary>
        private void Populate(DataCheckRunItemDataItem vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "id":
                            vo.Id = dr[col].ToString();
                            break;
                        case "no":
                            // "no" must hold an integer as text or number. For example, a value of
                            // 12 sets BeType to 12, while non-numeric text throws FormatException.
                            vo.BeType = int.Parse(dr[col].ToString());
                            break;
                        case "chdt":
                            // "chdt" must already be a DateTime, because it is cast directly, not
                            // parsed.
                            vo.ChangeDate = (DateTime)dr[col];
                            break;
                        case "crc":
                            vo.CRC = dr[col].ToString();
                            break;
                        case "status":
                            vo.Status = dr[col].ToString();
                            break;
                    }
                }
            }
        }
    }
}
