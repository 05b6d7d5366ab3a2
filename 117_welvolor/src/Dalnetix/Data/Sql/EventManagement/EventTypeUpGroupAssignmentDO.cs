using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.EventManagement;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;

namespace dalnetix.Data.Sql.EventManagement
{
    /// <summary>
    /// Data access for table 222, which assigns a user profile group to an event type, with a sort
    /// order.
    /// </summary>
    public class EventTypeUpGroupAssignmentDO : BaseDOgeneric<EventTypeUpGroupAssignmentDO, EventTypeUpGroupAssignmentVO>
    {
        #region Constants
        protected override int TableNo { get { return 222; } }
        protected override string TableName { get { return @"EVENTTYPE_UPGROUP"; } }
        #endregion
        #region Data Population

        /// <summary>
        /// Populates a <see cref="EventTypeUpGroupAssignmentVO"/> value object with data coming from Database.
        /// When overriden in derived class, it calls the proper <see cref="BaseVO"/> passing specified column and value, taken from Database
        /// identifying a value to the VO's coresponding property.
        /// </summary>
        /// <param name="vo">Value object where data from database is transfered.</param>
        /// <param name="columnName">Column name coming from database.</param>
        /// <param name="value">Value coming from database.</param>
        public override void PopulateColumn(EventTypeUpGroupAssignmentVO vo, string columnName, object value)
        {
            // Column names end in the table number 0222, except for the foreign keys, which carry
            // the number of the table they point to, such as 0023 and 0140.
            switch (columnName)
            {
                case "ID_0222":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0023_EVENTTYPE":
                    // Event type and user profile group are created from their ids only.
                    vo.EventType = new EventTypeVO((Guid)value);
                    break;

                case "ID_0140_UPGROUP":
                    vo.UpGroup = new UserProfileGroupVO((Guid)value);
                    break;

                case "SORDER_0222":
                    // Sorder is cast directly to int, so a null value in this column throws.
                    vo.Sorder = (int)value;
                    break;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Prepares the SQL parameters needed for the save Procedure.
        /// </summary>
        /// <param name="values"><see cref="EventTypeUpGroupAssignmentVO"/> object to be saved.</param>
        /// <returns>A list with <see cref="SqlParameter"/> to be passed in the save stored procedure.</returns>
        protected override List<SqlParameter> PrepareSaveParameters(EventTypeUpGroupAssignmentVO values)
        {
            // Parameter names match the column names in PopulateColumn, so renaming one means
            // changing both places.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0222", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0023_EVENTTYPE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.EventType)),
                SqlHelper.createSqlParameter("@ID_0140_UPGROUP", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.UpGroup)),
                SqlHelper.createSqlParameter("@SORDER_0222", System.Data.SqlDbType.Int, values.Sorder)
            };
        }
        #endregion
    }
}
