using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace dalnetix.Data.Sql.EventManagement
{
    /// <summary>
    /// Data access for expenses of an event, table 235, including the attendee an expense is
    /// charged to.
    /// </summary>
    public class EventExpenseDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<EventExpenseDO, EventExpenseVO>
    {
        #region Constants

        protected override int TableNo { get { return 235; } }
        protected override string TableName { get { return @"EVENT_EXPENSE"; } }

        #endregion

        #region Data Population

        /// <summary>
        /// Populates a <see cref="EventExpenseVO"/> value object with data coming from Database.
        /// When overriden in derived class, it calls the proper <see cref="BaseVO"/> passing specified column and value, taken from Database
        /// identifying a value to the VO's coresponding property.
        /// </summary>
        /// <param name="vo">Value object where data from database is transfered.</param>
        /// <param name="columnName">Column name coming from database.</param>
        /// <param name="value">Value coming from database.</param>
        public override void PopulateColumn(EventExpenseVO vo, string columnName, object value)
        {
            // Unknown columns are skipped. The Target attendee is filled in with its id only;
            // ListForAttendee replaces it with the attendee object that the caller passed in.
            switch (columnName)
            {
                case "ID_0235":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0220_EVENT":
                    // Only the event id is filled in here; the list methods replace it with the
                    // full event object that the caller passed in.
                    vo.Event = new EventVO((Guid)value);
                    break;

                case "ID_0700_COSTCENTER":
                    vo.CostCenter = new CostCenterVO((Guid)value);
                    break;

                case "ID_0023_EXPENSETYPE":
                    vo.ExpenseType = new EntryTypeVO((Guid)value);
                    break;

                case "PRICE_0235":
                    vo.Price = (decimal)value;
                    break;

                case "DESCRIPTION_0235":
                    vo.Description = (string)value;
                    break;

                case "SORDER_0235":
                    vo.Sorder = (int)value;
                    break;

                // The currency column carries table number 3600 rather than 0235, and is saved as
                // a three-character Char value.
                case "CURRENCY_3600":
                    vo.Currency = (string)value;
                    break;

                case "ID_0090_OWNER":
                    vo.Owner = new UserVO((Guid)value);
                    break;
                   
                case "DATE_0235":
                    vo.Date = getDateTimeValue(value);
                    break;

                case "ID_0230_EVENTATTENDEE":
                    vo.Target = new AttendeeVO((Guid)value);
                    break;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Prepares the SQL parameters needed for the save Procedure.
        /// </summary>
        /// <param name="values"><see cref="EventExpenseVO"/> object to be saved.</param>
        /// <returns>A list with <see cref="SqlParameter"/> to be passed in the save stored procedure.</returns>
        protected override List<SqlParameter> PrepareSaveParameters(EventExpenseVO values)
        {
            // The last parameter links the expense to an attendee through Target.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0235", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0220_EVENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Event)),
                SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.CostCenter)),
                SqlHelper.createSqlParameter("@ID_0023_EXPENSETYPE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.ExpenseType)),
                SqlHelper.createSqlParameter("@PRICE_0235", System.Data.SqlDbType.Money, values.Price),
                SqlHelper.createSqlParameter("@DESCRIPTION_0235", System.Data.SqlDbType.NVarChar, 1024, values.Description),
                SqlHelper.createSqlParameter("@SORDER_0235", System.Data.SqlDbType.Int, values.Sorder),
                SqlHelper.createSqlParameter("@CURRENCY_3600", System.Data.SqlDbType.Char, 3, values.Currency),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Owner)),
                SqlHelper.createSqlParameter("@DATE_0235", System.Data.SqlDbType.DateTime, getParameterValue(values.Date)),
                SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Target))
            };
        }
        #endregion

        /// <summary>
        /// Returns every expense of the given event, in the row order of the stored procedure.
        /// </summary>
        public List<EventExpenseVO> ListForEvent(EventVO @event)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            SqlParameter eventParam = SqlHelper.createSqlParameter("@ID_0220_EVENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(@event));
            parameters.Add(eventParam);

            System.Data.DataSet dataset = SqlHelper.ExecuteDataset
                (
                "proc_T0235_EVENT_EXPENSE_listForEvent",
                parameters.ToArray(),
                System.Data.CommandType.StoredProcedure,
                300
                );
            // A missing DataSet or one with no tables gives an empty list instead of null, so
            // callers can iterate without checking.
            if (dataset is null || dataset.Tables.Count == 0)
            {
                return new List<EventExpenseVO>();
            }

            List<EventExpenseVO> res = new List<EventExpenseVO>();
            foreach (System.Data.DataRow row in dataset.Tables[0].Rows)
            {
                EventExpenseVO value = PopulateVO(row, false);
                // Each row gets the caller's event instance instead of an id-only copy, so all
                // results share that one object.
                value.Event = @event;
                res.Add(value);
            }

            return res;
        }

        /// <summary>
        /// Returns the expenses charged to one attendee.
        /// </summary>
        public List<EventExpenseVO> ListForAttendee(AttendeeVO value)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The local is named eventParam but holds the attendee id.
            SqlParameter eventParam = SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(value));
            parameters.Add(eventParam);

            System.Data.DataSet dataset = SqlHelper.ExecuteDataset
                (
                "proc_T0235_EVENT_EXPENSE_listForAttendee",
                parameters.ToArray(),
                System.Data.CommandType.StoredProcedure,
                300
                );
            if (dataset is null || dataset.Tables.Count == 0)
            {
                return new List<EventExpenseVO>();
            }

            List<EventExpenseVO> res = new List<EventExpenseVO>();
            foreach (System.Data.DataRow row in dataset.Tables[0].Rows)
            {
                EventExpenseVO newValue = PopulateVO(row, false);
                // Event is taken from the attendee, so it is null or id-only if the passed
                // attendee's Event is.
                newValue.Event = value.Event;
                // Target is set from the argument because PopulateColumn fills in only the
                // attendee id.
                newValue.Target = value;
                res.Add(newValue);
            }

            return res;
        }
    }
}
