/*
 * Reads and writes expense-diary attachment records in the ED_ATTACHMENT table. PopulateColumn
 * maps result columns onto an EDAttachmentVO, and PrepareSaveParameters builds the matching
 * stored-procedure parameters for a save. ListForEntry loads the attachments of one diary entry.
 * Each row links an entry and a binary-data record by id and carries a name.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql;


namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDAttachmentDO : BaseDOgeneric<EDAttachmentDO, EDAttachmentVO>
    {
        #region to implement

        #region BaseDOgeneric

        protected override int TableNo
        {
            get { return 174; }
        }

        protected override string TableName
        {
            get { return "ED_ATTACHMENT"; }
        }

        /// <summary>
        /// Columns not named here are ignored, so a procedure may return extra fields. The three
        /// ids are unboxed directly and need non-null Guid values.
        /// </summary>
        public override void PopulateColumn(EDAttachmentVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0174":
                    vo.Id = (Guid)value; break;
                case "ID_3002_EDENTRY":
                    vo.EntryId = (Guid)value; break;
                case "ID_9140_BINARYDATA":
                    vo.BinaryDataId = (Guid)value; break;
                // ToString is used here rather than a cast, so a DBNull name becomes an empty
                // string instead of throwing.
                case "NAME_0174":
                    vo.Name = value.ToString(); break;
                default:
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(EDAttachmentVO values)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The id is declared InputOutput, so the stored procedure can hand a value back
            // through this parameter.
            paramList.Add(SqlHelper.createSqlParameter("@ID_0174", ParameterDirection.InputOutput, System.Data.SqlDbType.UniqueIdentifier, values.Id));
            paramList.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", System.Data.SqlDbType.UniqueIdentifier, values.EntryId));
            paramList.Add(SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", System.Data.SqlDbType.UniqueIdentifier, values.BinaryDataId));
            paramList.Add(SqlHelper.createSqlParameter("@NAME_0174", System.Data.SqlDbType.NVarChar, 255, values.Name));

            return paramList;
        }

        #endregion
        #endregion

        public List<EDAttachmentVO> ListForEntry(EntryVO entry)
        {
            List<EDAttachmentVO> rList = new List<EDAttachmentVO>();

            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(entry)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0174_ED_ATTACHMENT_listForEntry", paramList, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDAttachmentVO vo = new EDAttachmentVO();
                PopulateVO(vo, dr, true);
                rList.Add(vo);
            }
            return rList;
        }
    }
}
