/*
 * Converts between rows of the EVENT table and EventVO objects, and runs the event search.
 * PopulateColumn sets one EventVO property for each column name it knows. Referenced entities such
 * as type, state, owner and institution come back as new objects that carry only their Guid.
 * PrepareSaveParameters does the reverse: it builds one SQL parameter per column for the save
 * procedure, named after the column with an "@" prefix. Search sends six filter parameters to
 * proc_T0220_EVENT_search and returns the raw DataSet without mapping it to value objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Data.Sql;

namespace dalnetix.Data.Sql.EventManagement
{
    public class EventDO : BaseDOgeneric<EventDO, EventVO>
    {
        #region Constants
        /// <summary>
        /// 220 matches the "_0220" suffix on this table's own columns; the other numbers in column
        /// names are the tables they reference.
        /// </summary>
        protected override int TableNo { get { return 220; } }
        protected override string TableName { get { return @"EVENT"; } }

        #endregion
        #region Data Population

        /// <summary>
        /// Populates a <see cref="EventVO"/> value object with data coming from Database.
        /// When overriden in derived class, it calls the proper <see cref="BaseVO"/> passing specified column and value, taken from Database
        /// identifying a value to the VO's coresponding property.
        /// </summary>
        /// <param name="vo">Value object where data from database is transfered.</param>
        /// <param name="columnName">Column name coming from database.</param>
        /// <param name="value">Value coming from database.</param>
        public override void PopulateColumn(EventVO vo, string columnName, object value)
        {
            // Column names not listed here are ignored. The direct casts need the database value
            // to be non-null and of exactly that CLR type, or they throw InvalidCastException.
            // Date columns go through getDateTimeValue instead.
            switch (columnName)
            {
                case "ID_0220":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0023_EVENTTYPE":
                    // Only the Guid is known here, so the new EventTypeVO holds just its id and no
                    // other loaded fields. State, Owner and Institution below are handled the same
                    // way.
                    vo.Type = new EventTypeVO((Guid)value);
                    break;

                case "ID_0023_EVENTSTATE":
                    vo.State = new EventStateVO((Guid)value);
                    break;

                case "NAME_0220":
                    vo.Name = (string)value;
                    break;

                case "DESCRIPTION_0220":
                    vo.Description = (string)value;
                    break;

                case "DATESTART_0220":
                    vo.DateStart = getDateTimeValue(value);
                    break;
                   
                case "DATEEND_0220":
                     vo.DateEnd = getDateTimeValue(value);                        
                    break;

                case "DATECLOSE_0220":
                    vo.DateClose = getDateTimeValue(value);                        
                    break;
                case "DATEWARN_0220":
                    vo.DateWarn = getDateTimeValue(value);
                    break;
                   
                case "LOCATION_0220":
                    vo.Location = (string)value;
                    break;

                case "HEADCOUNT_0220":
                    // This cast needs an SQL int; a boxed long or short would throw even if its
                    // value fits.
                    vo.HeadCount = (int)value;
                    break;

                case "PLANNEDPRICE_0220":
                    // This matches the Money type used on save, which comes back from SqlClient as
                    // a decimal.
                    vo.PlannedPrice = (decimal)value;
                    break;
                    
                case "ID_0090_OWNER":
                    vo.Owner = new UserVO((Guid)value);
                    break;
                case "ID_0012_INSTITUTION":
                    vo.Institution = new InstitutionVO((Guid)value);
                    break;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Prepares the SQL parameters needed for the save Procedure.
        /// </summary>
        /// <param name="values"><see cref="EventVO"/> object to be saved.</param>
        /// <returns>A list with <see cref="SqlParameter"/> to be passed in the save stored procedure.</returns>
        protected override List<SqlParameter> PrepareSaveParameters(EventVO values)
        {
            // Passing the whole EventVO to getParameterValue supplies its id for the key
            // parameter. The referenced objects supply their ids the same way. Name and Location
            // are sized at 1024 characters, and Description is given no size.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0220", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0023_EVENTTYPE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Type)),
                SqlHelper.createSqlParameter("@ID_0023_EVENTSTATE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.State)),
                SqlHelper.createSqlParameter("@NAME_0220", System.Data.SqlDbType.NVarChar, 1024, values.Name),
                SqlHelper.createSqlParameter("@DESCRIPTION_0220", System.Data.SqlDbType.NVarChar, values.Description),
                SqlHelper.createSqlParameter("@DATESTART_0220", System.Data.SqlDbType.DateTime, getParameterValue(values.DateStart)),
                SqlHelper.createSqlParameter("@DATEEND_0220", System.Data.SqlDbType.DateTime, getParameterValue(values.DateEnd)),
                SqlHelper.createSqlParameter("@DATECLOSE_0220", System.Data.SqlDbType.DateTime, getParameterValue(values.DateClose)),
                SqlHelper.createSqlParameter("@DATEWARN_0220", System.Data.SqlDbType.DateTime, getParameterValue(values.DateWarn)),
                SqlHelper.createSqlParameter("@LOCATION_0220", System.Data.SqlDbType.NVarChar, 1024, values.Location),
                SqlHelper.createSqlParameter("@HEADCOUNT_0220", System.Data.SqlDbType.Int, values.HeadCount),
                SqlHelper.createSqlParameter("@PLANNEDPRICE_0220", System.Data.SqlDbType.Money, values.PlannedPrice),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Owner)),
                SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Institution))
            };
        }
        #endregion
        #region Search
        /// <summary>
        /// Executes the stored procedure that searchs for Events.
        /// </summary>
        public System.Data.DataSet Search(DateTime pDateFrom, DateTime pDateTo, string pEventName, EventTypeVO pType, EventStateVO pState, UserVO pSearchBy)
        {
            // Every filter parameter is always added, so the procedure receives all six whether or
            // not the caller set them.
            List<SqlParameter> inputParameters = new List<SqlParameter>();

            // DateTime is a value type, so both date bounds are passed straight through as
            // concrete values; they cannot be null.
            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@DATEFROM",
            System.Data.SqlDbType.DateTime,
            pDateFrom
            )
            );

            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@DATETO",
            System.Data.SqlDbType.DateTime,
            pDateTo
            )
            );

            // The name filter is sized at 512 characters, while the save path sizes the name at
            // 1024.
            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@NAME_220",
            System.Data.SqlDbType.NVarChar,
            512,
            pEventName
            )
            );

            // Type, state and user go through getParameterValue, the same helper the save path
            // uses to turn an object into its id.
            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@ID_0023_EVENTTYPE",
            System.Data.SqlDbType.UniqueIdentifier,
            getParameterValue(pType)
            )
            );

            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@ID_0023_EVENTSTATE",
            System.Data.SqlDbType.UniqueIdentifier,
            getParameterValue(pState)
            )
            );
            // The user the search runs on behalf of is sent under @ID_0090_USER, not
            // @ID_0090_OWNER.
            inputParameters.Add
            (
            SqlHelper.createSqlParameter
            (
            "@ID_0090_USER",
            System.Data.SqlDbType.UniqueIdentifier,
            getParameterValue(pSearchBy)
            )
            );

            // The DataSet is returned as the procedure produced it, so callers read its tables
            // directly. 300 is the timeout argument for the call.
            return SqlHelper.ExecuteDataset
                (
                "proc_T0220_EVENT_search",
                inputParameters.ToArray(),
                System.Data.CommandType.StoredProcedure,
                300
                );
        }
        #endregion

    }
}
