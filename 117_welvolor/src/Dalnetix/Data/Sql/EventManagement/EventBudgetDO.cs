/*
 * Maps event budget lines to EventBudgetVO objects and back through the generic base data object.
 * PopulateColumn converts each column into a property, and PrepareSaveParameters builds the save
 * parameters from the same columns. ListForEvent reads all budget lines of one event and points
 * each line back to the caller's event object.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.Data.SqlClient;

using dalnetix.Core.Values.EventManagement;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql;

using BaseDO = TelsaVio.Data.Sql.BaseDO;

namespace dalnetix.Data.Sql.EventManagement
{
    public class EventBudgetDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<EventBudgetDO, EventBudgetVO>
    {
        protected override int TableNo => 225;
        protected override string TableName => "EVENT_BUDGET";

        /// <summary>
        /// Event, cost center, expense type and owner become objects that hold only the Guid.
        /// Currency is stored as a plain string.
        /// </summary>
        public override void PopulateColumn(EventBudgetVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0225": vo.Id = (Guid)value; break;
                case "ID_0220_EVENT": vo.Event = new EventVO((Guid)value); break;
                case "ID_0700_COSTCENTER": vo.CostCenter = new CostCenterVO((Guid)value); break;
                case "ID_0023_EXPENSETYPE": vo.ExpenseType = new EntryTypeVO((Guid)value); break;
                case "PRICE_0225": vo.Price = (decimal)value; break;
                case "DESCRIPTION_0225": vo.Description = (string)value; break;
                // Unboxing to int requires the column to come back as a 32-bit integer, so any
                // other numeric type from the procedure makes this cast throw.
                case "SORDER_0225": vo.Sorder = (int)value; break;
                case "CURRENCY_3600": vo.Currency = (string)value; break;
                case "ID_0090_OWNER": vo.Owner = new UserVO((Guid)value); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(EventBudgetVO values)
        {
            // Description is declared as NVarChar of size 2048 and currency as Char of size 3. The
            // price is sent as Money, and the sort order is sent as Int.
            return [
                SqlHelper.createSqlParameter("@ID_0225", SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(values.Event)),
                SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, getParameterValue(values.CostCenter)),
                SqlHelper.createSqlParameter("@ID_0023_EXPENSETYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.ExpenseType)),
                SqlHelper.createSqlParameter("@PRICE_0225", SqlDbType.Money, values.Price),
                SqlHelper.createSqlParameter("@DESCRIPTION_0225", SqlDbType.NVarChar, 2048, values.Description),
                SqlHelper.createSqlParameter("@SORDER_0225", SqlDbType.Int, values.Sorder),
                SqlHelper.createSqlParameter("@CURRENCY_3600", SqlDbType.Char, 3, values.Currency),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(values.Owner)),
            ];
        }

        public List<EventBudgetVO> ListForEvent(EventVO @event)
        {
            SqlParameter param = SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(@event));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0225_EVENT_BUDGET_listForEvent", new SqlParameter[] { param }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null data set or one with no tables gives an empty list, and an empty first table
            // also gives an empty list because the loop adds nothing.
            if (ds == null || ds.Tables.Count == 0)
                return [];

            List<EventBudgetVO> result = [];
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                EventBudgetVO vo = PopulateVO(dataRow, false);
                // Replaces the EventVO built from ID_0220_EVENT with the caller's event, so all
                // lines share that instance.
                vo.Event = @event;
                result.Add(vo);
            }

            return result;
        }
    }
}
