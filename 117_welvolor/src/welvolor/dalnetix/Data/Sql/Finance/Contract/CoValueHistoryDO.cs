/*
 * Maps COVALUEHISTORY rows (table 3117) onto CoValueHistoryVO objects and loads the history
 * entries for one contract field value. The generic base class receives the column mapping through
 * the PopulateColumn override and the save parameter list through PrepareSaveParameters.
 * GetHistoryForCoFieldValue runs a stored procedure and passes each row to the inherited
 * PopulateVO.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values.Finance.Contract;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoValueHistoryDO : BaseDOgeneric<CoValueHistoryDO, CoValueHistoryVO>
    {
        protected override int TableNo { get { return 3117; } }
        protected override string TableName { get { return "COVALUEHISTORY"; } }

        public override void PopulateColumn(CoValueHistoryVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3117":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3100_CONTRACT":
                    vo.IdContract = (Guid)value;
                    break;
                case "ID_0023_COTYPE":
                    vo.IdCoType = (Guid)value;
                    break;
                case "ID_3108_COFIELD":
                    // Only the field's Guid is available here, so a new CoFieldVO carrying just
                    // that Id is created.
                    vo.COField = new welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldVO((Guid)value);
                    break;
                case "VALUE_3117":
                    vo.Value = value.ToString();
                    break;
                case "LABEL_3117":
                    vo.Label = value.ToString();
                    break;
                // Unlike the other columns, this one carries the 0010 suffix; it is read into
                // ChangeUserSortName.
                case "SORTNAME_0010":
                    vo.ChangeUserSortName = value.ToString();
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CoValueHistoryVO values)
        {
            List<SqlParameter> result = new List<SqlParameter>();
            // InputOutput lets the stored procedure write a value back into @ID_3117. The field
            // reference goes through getParameterValue, while the contract and type Ids are passed
            // directly.
            result.Add(SqlHelper.createSqlParameter("@ID_3117", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,values.Id));
            result.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, values.IdContract));
            result.Add(SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, getParameterValue(values.COField)));
            result.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, values.IdCoType));
            result.Add(SqlHelper.createSqlParameter("@VALUE_3117", SqlDbType.NVarChar,values.Value));
            result.Add(SqlHelper.createSqlParameter("@LABEL_3117", SqlDbType.NVarChar,values.Label));
            return result;
        }

        /// <summary>
        /// The history is keyed by all three of the value's field, contract and type. Rows come
        /// back in the procedure's order, and an empty first table gives an empty list.
        /// </summary>
        public List<CoValueHistoryVO> GetHistoryForCoFieldValue(CoFieldValueVO pCoFieldValue)
        {
            List<CoValueHistoryVO> result = new List<CoValueHistoryVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3108_COFIELD", SqlDbType.UniqueIdentifier, getParameterValue(pCoFieldValue.COField)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(pCoFieldValue.IdContract)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pCoFieldValue.IdCoType)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3117_COVALUEHISTORY_get_history_for_cofield", parameters, CommandType.StoredProcedure);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                CoValueHistoryVO newCVHVO = new CoValueHistoryVO();
                PopulateVO(newCVHVO, row, true);
                result.Add(newCVHVO);
            }
            return result;
        }
    }
}
