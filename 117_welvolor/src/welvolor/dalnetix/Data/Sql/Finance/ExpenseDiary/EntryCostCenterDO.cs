/*
 * Maps EDENTRYCOSTCENTER rows, each tying an expense-diary entry to a cost center, onto
 * EntryCostCenterVO and builds the parameters to save one. ListForEntry runs a stored procedure
 * filtered by one entry's Id and turns each returned row into a new VO through the base
 * PopulateVO, so it yields all cost-center links for that entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EntryCostCenterDO : BaseDOgeneric<EntryCostCenterDO, welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO>
    {
        protected override int TableNo
        {
            get { return 3011; }
        }

        protected override string TableName
        {
            get { return "EDENTRYCOSTCENTER"; }
        }

        public override void PopulateColumn(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3011":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3002_EDENTRY":
                    // EntryId is kept as a bare Guid while the cost center is wrapped in a
                    // CostCenterVO.
                    vo.EntryId = (Guid)value;
                    break;
                case "ID_0700_COSTCENTER":
                    vo.CostCenter = new CostCenterVO((Guid)value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO values)
        {
            return new List<SqlParameter>(){
				SqlHelper.createSqlParameter("@ID_3011", SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, values.EntryId),
				SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, getParameterValue(values.CostCenter))
			};
        }

        /// <summary>
        /// Only vo.Id is read from the entry; its other fields play no part in the query.
        /// </summary>
        internal List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO> ListForEntry(EntryVO vo)
        {
            List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO> ret = new List<welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO>();

            List<Microsoft.Data.SqlClient.SqlParameter> sqlParams = new List<Microsoft.Data.SqlClient.SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, vo.Id));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3011_EDENTRYCOSTCENTER_list_for_EDENTRY", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only the first result table is read; if it has no rows, the method returns an empty
            // list, never null.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // A fresh VO per row keeps the list entries independent of one another.
                welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO v = new welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EntryCostCenterVO();
                // Every row goes through the same base PopulateVO call with the flag set to true.
                this.PopulateVO(v, row, true);

                ret.Add(v);
            }

            return ret;
        }
    }
}
