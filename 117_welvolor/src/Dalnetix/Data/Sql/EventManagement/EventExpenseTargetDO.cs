using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Data.Sql;

namespace dalnetix.Data.Sql.EventManagement
{
    /// <summary>
    /// Data access for table 234, which links an event expense to an attendee it is charged to,
    /// with a sort order.
    /// </summary>
    public class EventExpenseTargetDO: BaseDOgeneric<EventExpenseTargetDO, EventExpenseTargetVO>
    {
        #region Constants

        protected override int TableNo { get { return 234; } }
        protected override string TableName { get { return @"EVENT_EXP_TARGET"; } }

        #endregion

        #region Data Population

        /// <summary>
        /// Populates a <see cref="EventExpenseTargetVO"/> value object with data coming from Database.
        /// When overriden in derived class, it calls the proper <see cref="BaseVO"/> passing specified column and value, taken from Database
        /// identifying a value to the VO's coresponding property.
        /// </summary>
        /// <param name="vo">Value object where data from database is transfered.</param>
        /// <param name="columnName">Column name coming from database.</param>
        /// <param name="value">Value coming from database.</param>
        public override void PopulateColumn(EventExpenseTargetVO vo, string columnName, object value)
        {
            // Attendee and expense are created with their ids only; the rest of each record is not
            // read here.
            switch (columnName)
            {
                case "ID_0234":
                    // The Guid and int casts throw on DBNull, so every column listed here must be
                    // non-null in the data read.
                    vo.Id = (Guid)value;
                    break;

                case "ID_0230_EVENTATTENDEE":
                    vo.Attendee = new AttendeeVO((Guid)value);
                    break;

                case "ID_0235_EVENT_EXPENSE":
                    vo.EventExpense = new EventExpenseVO((Guid)value);
                    break;               

                case "SORDER_0234":
                    vo.Sorder = (int)value;
                    break;               
            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Prepares the SQL parameters needed for the save Procedure.
        /// </summary>
        /// <param name="values"><see cref="EventExpenseTargetVO"/> object to be saved.</param>
        /// <returns>A list with <see cref="SqlParameter"/> to be passed in the save stored procedure.</returns>
        protected override List<SqlParameter> PrepareSaveParameters(EventExpenseTargetVO values)
        {
            // The four parameters must match the save procedure for table 234 by name, and each
            // one mirrors a column in PopulateColumn.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0234", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Attendee)),
                SqlHelper.createSqlParameter("@ID_0235_EVENT_EXPENSE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.EventExpense)),
                SqlHelper.createSqlParameter("@SORDER_0234", System.Data.SqlDbType.Int, values.Sorder),
             
            };
        }
        #endregion
    }
}
