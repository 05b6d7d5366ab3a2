using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Data.Sql.EventManagement
{
    /// <summary>
    /// Data access implementation class for <see cref="EventUserGroupAssignmentVO"/>.
    /// </summary>
    public class EventUserGroupAssignmentDO: BaseDOgeneric<EventUserGroupAssignmentDO, EventUserGroupAssignmentVO>
    {
        #region Constants
        /// <summary>
        /// The table number 226 also names the list procedure
        /// proc_T0226_EVENTUSERGROUP_listForEvent.
        /// </summary>
        protected override int TableNo { get { return 226; } }
        protected override string TableName { get { return @"EVENTUSERGROUP"; } }
        #endregion

        #region Data Population

        /// <summary>
        /// Populates a <see cref="EventUserGroupAssignmentVO"/> value object with data coming from Database.
        /// When overriden in derived class, it calls the proper <see cref="BaseVO"/> passing specified column and value, taken from Database
        /// identifying a value to the VO's coresponding property.
        /// </summary>
        /// <param name="vo">Value object where data from database is transfered.</param>
        /// <param name="columnName">Column name coming from database.</param>
        /// <param name="value">Value coming from database.</param>
        public override void PopulateColumn(EventUserGroupAssignmentVO vo, string columnName, object value)
        {
            // The group reference uses table 0092 and GroupVO, unlike the event type assignment,
            // which uses table 0140 and UserProfileGroupVO.
            switch (columnName)
            {
                case "ID_0226":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0220_EVENT":
                    vo.Event = new EventVO((Guid)value);
                    break;


                case "ID_0092_USERGROUP":
                    vo.UserGroup = new GroupVO((Guid)value);
                    break;

                case "VALIDFROM_0226":
                    // ValidFrom and ValidTo are read through getDateTimeValue, so null columns are
                    // handled there rather than by a cast.
                    vo.ValidFrom = getDateTimeValue(value);
                    break;

                case "VALIDTO_0226":
                    vo.ValidTo = getDateTimeValue(value);
                    break;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Prepares the SQL parameters needed for the save Procedure.
        /// </summary>
        /// <param name="values"><see cref="EventUserGroupAssignmentVO"/> object to be saved.</param>
        /// <returns>A list with <see cref="SqlParameter"/> to be passed in the save stored procedure.</returns>
        protected override List<SqlParameter> PrepareSaveParameters(EventUserGroupAssignmentVO values)
        {
            // ValidFrom and ValidTo are sent as DateTime, so they take SQL Server's datetime range
            // and precision.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0226", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0220_EVENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Event)),
                SqlHelper.createSqlParameter("@ID_0092_USERGROUP", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.UserGroup)),
                SqlHelper.createSqlParameter("@VALIDFROM_0226", System.Data.SqlDbType.DateTime, getParameterValue(values.ValidFrom)),
                SqlHelper.createSqlParameter("@VALIDTO_0226", System.Data.SqlDbType.DateTime, getParameterValue(values.ValidTo))
            };
        }
        #endregion

        #region Search

        /// <summary>
        /// Lists the group assignments of one event. Every returned item shares the passed event
        /// instance.
        /// </summary>
        public IList<EventUserGroupAssignmentVO> ListForEvent(EventVO Event)
        {
            SqlParameter eventParameter = SqlHelper.createSqlParameter("@ID_0220_EVENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(Event));

            System.Data.DataSet dataset = SqlHelper.ExecuteDataset
                (
                "proc_T0226_EVENTUSERGROUP_listForEvent",
                new SqlParameter[] { eventParameter },
                System.Data.CommandType.StoredProcedure,
                300
                );

            // A missing DataSet or one with no tables gives an empty list, never null.
            if (dataset is null || dataset.Tables.Count == 0)
            {
                return new List<EventUserGroupAssignmentVO>();
            }

            List<EventUserGroupAssignmentVO> res = new List<EventUserGroupAssignmentVO>();
            foreach (System.Data.DataRow row in dataset.Tables[0].Rows)
            {
                EventUserGroupAssignmentVO value = PopulateVO(row, false);
                // The id-only event built in PopulateColumn is replaced by the caller's object.
                value.Event = Event;
                res.Add(value);
            }

            return res;
        }
        #endregion
    }
}
