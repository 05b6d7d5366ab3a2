using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.CombinedVOs;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Provides methods for handling Schedule Day management and operations using the database
    /// </summary>
    public class ScheduleDayDO : BaseDO
    {
        #region ---------------------------------- Private Fields ------------------------------------

        /// <summary>
        /// Lazy creation has no lock, and the constructor is public, so more instances can exist
        /// beside Instance; the class keeps no per-instance state.
        /// </summary>
        private static         ScheduleDayDO _instance;
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ScheduleDayDO>();

        #endregion

        #region ----------------------------------- Public Properties -----------------------------------

        public static ScheduleDayDO Instance => _instance ??= new ScheduleDayDO();

        #endregion

        #region ------------------------------------ Constructors -------------------------------------

        public ScheduleDayDO()
        {
        }

        #endregion

        #region ----------------------------------- Public Functions -----------------------------------

        /// <summary>
        /// Popoluation ScheduleDayVO from Database row
        /// </summary>
        /// <param name="vo">ScheduleDayVO</param>
        /// <param name="dr">Database row</param>
        /// <param name="populateBaseVO">true for populate base VO</param>
        public void populateVO(ScheduleDayVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // NULL columns are skipped before the base VO step as well, so base fields that
                // are NULL keep their current values.
                if (dr[col] == DBNull.Value)
                    continue;
                
                // Base fields are filled column by column inside the same loop, unlike
                // SalesPlanDO, which fills them once before the loop.
                if (populateBaseVO)
                    populateBaseValueObject(vo, col, dr);

                switch (col.ColumnName)
                {
                    case "ID_0201":
                        // The ID is upper-cased so that string comparisons against other copies of
                        // the same ID do not depend on letter case.
                        vo.ArtificialId = dr[col].ToString().ToUpper();
                        break;
                    case "ID_0001_OWNER":
                        vo.Owner = new UserVO((Guid)dr[col]);
                        break;
                    case "NOTE_0201":
                        vo.Note = dr[col].ToString();
                        break;
                    case "DATE_0201":
                        // The DBNull branch can never run, because NULL columns were already
                        // skipped; the date is parsed from its string form, so it depends on the
                        // current culture.
                        vo.Date = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                        break;
                    case "ACTIVITIESCNT_0201":
                        vo.ActivitiesCount = (int)dr[col];
                        break;
                    case "COMPLETED_0201":
                        // The flags arrive as int, so a bit column would fail this cast; any
                        // non-zero value means true.
                        vo.Completed = ((int)dr[col]) != 0;
                        break;
                    case "CLOSED_0201":
                        vo.Closed = ((int)dr[col]) != 0;
                        break;
                    case "DATECLOSED_0201":
                        vo.ClosedDate = dr[col].Equals(DBNull.Value)
                            ? DateTime.MinValue
                            : DateTime.Parse(dr[col].ToString());
                        break;
                    default:
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Finds the Schedule day by ID
        /// </summary>
        /// <param name="vo">ScheduleDayVO</param>
        /// <returns>If schedule day loaded return true otherwise false</returns>
        public bool find(ScheduleDayVO vo)
        {
            // The ID goes out as NVarChar text, not as a Guid, so it must be in a form the
            // procedure can compare.
            var parameter = SqlHelper.createSqlParameter("@ID_0201", SqlDbType.NVarChar, vo.ArtificialId);
            var ds = SqlHelper.ExecuteDataset("proc_T0201_SCHEDULEDAY_find", new[] {parameter}, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // This assumes at least one result set comes back; a missing table throws here rather
            // than returning false.
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Finds schedule day for owner and date
        /// </summary>
        /// <param name="pVO">Scheduleday VO to load</param>
        /// <returns>true if found any</returns>
        public bool findForOwnerAndDate(ScheduleDayVO pVO)
        {
            try
            {
                SqlParameter[] sqlParameter = new SqlParameter[2];
                sqlParameter[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
                sqlParameter[1] = SqlHelper.createSqlParameter("@DATE_0201", SqlDbType.DateTime, pVO.Date);

                var ds = SqlHelper.ExecuteDataset("proc_T0201_SCHEDULEDAY_find_by_Owner_and_Date",
                    sqlParameter, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                if (ds.Tables[0].Rows.Count == 0)
                    return false;

                populateVO(pVO, ds.Tables[0].Rows[0], true);

                return true;
            }
            catch (SqlException ex)
            {
                string infoMessage;
                // A second connection is opened only to add its state, server version and timeout
                // to the error message; if that open itself fails, that new error replaces the
                // original SqlException.
                using (var con = SqlConnector.SafeOpenConnection(false))
                {
                    infoMessage = $"Error on find Schedule day for owner. " +
                                  $"Connection state: {con.State.ToString()}, " +
                                  $"Server version: {con.ServerVersion}, " +
                                  $"TimeOut: {con.ConnectionTimeout}";
                }

                throw new BaseException(infoMessage, ex);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Finds schedule day for owner and period
        /// </summary>
        /// <param name="pOwner">User VO to find</param>
        /// <param name="pDateFrom">Date from</param>
        /// <param name="pDateTo">Date to</param>
        /// <returns>Lis of loaded Schedule Day Value Objects</returns>
        public List<ScheduleDayVO> findForOwnerAndPeriod(IValueObject pOwner, DateTime pDateFrom, DateTime pDateTo)
        {
            List<ScheduleDayVO> result = new List<ScheduleDayVO>();

            SqlParameter[] sqlParameters = new SqlParameter[3];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
            sqlParameters[1] = SqlHelper.createSqlParameter("@DATE_0201_FROM", SqlDbType.DateTime, pDateFrom);
            sqlParameters[2] = SqlHelper.createSqlParameter("@DATE_0201_TO", SqlDbType.DateTime, pDateTo);

            var ds = SqlHelper.ExecuteDataset("proc_T0201_SCHEDULEDAY_find_by_Owner_and_Period",
                        sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // No null or empty check on the dataset here, so a missing result set throws rather
            // than giving an empty list.
            foreach(DataRow row in ds.Tables[0].Rows)
            {
                ScheduleDayVO item = new ScheduleDayVO();
                populateVO(item, row, true);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Finds schedule day with all details for owner and period
        /// </summary>
        /// <param name="pOwner">User VO to find</param>
        /// <param name="pDateFrom">Date from</param>
        /// <param name="pDateTo">Date to</param>
        /// <returns>DataSet with schedule days and their details</returns>
        public DataSet findForOwnerAndPeriodWithDetails(IValueObject pOwner, DateTime pDateFrom, DateTime pDateTo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[3];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
            sqlParameters[1] = SqlHelper.createSqlParameter("@DATE_0201_FROM", SqlDbType.DateTime, pDateFrom);
            sqlParameters[2] = SqlHelper.createSqlParameter("@DATE_0201_TO", SqlDbType.DateTime, pDateTo);

            // The raw DataSet is returned so the caller can read the day rows and the detail
            // tables that come back with them.
            return SqlHelper.ExecuteDataset("proc_T0201_SCHEDULEDAY_find_by_Owner_and_Period_WDetails",
                           sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns first open schedule day for user
        /// </summary>
        /// <param name="pUser">Owner of the schedule day</param>
        /// <returns>First open schedule day or null if none found</returns>
        public ScheduleDayVO findFirstOpenForUser(UserVO pUser)
        {
            var sqlParam = SqlHelper.createSqlParameter(
                "@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));

            var ds = SqlHelper.ExecuteDataset(
                "proc_T0201_SCHEDULEDAY_find_FIRSTOPEN_for_Owner",
                new[] { sqlParam },
                CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only the first row is used, so the procedure's row order decides which open day
            // counts as "first".
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            var result = new ScheduleDayVO();
            populateVO(result, ds.Tables[0].Rows[0], true);

            return result;
        }

        /// <summary>
        /// Returns array of vacation and holiday dates in database filtered by passed date interval)
        /// </summary>
        /// <param name="pDateFrom">Start date of the interval</param>
        /// <param name="pDateTo">End date of the interval</param>
        /// <returns>Array of vacation and holiday dates</returns>
        public DateTime[] getHolidayAndVacationDates(DateTime pDateFrom, DateTime pDateTo)
        {
            try
            {
                int i = 0;
                SqlParameter[] parameters = new SqlParameter[3];
                parameters[i++] = SqlHelper.createSqlParameter("@DATE_0203_FROM", SqlDbType.DateTime, getParameterValue(pDateFrom));
                parameters[i++] = SqlHelper.createSqlParameter("@DATE_0203_TO", SqlDbType.DateTime, getParameterValue(pDateTo));
                // The flag limits the calendar query to vacation and holiday rows only.
                parameters[i++] = SqlHelper.createSqlParameter("@VacationAndHolidayOnly", SqlDbType.Bit, 1);

                DataSet ds = SqlHelper.ExecuteDataset("proc_T0203_CALENDAR_list_spec",
                    parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                // The array is sized to the row count, so an interval with no holidays gives an
                // empty array, not null.
                DateTime[] result = new DateTime[ds.Tables[0].Rows.Count];
                i = 0;

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    result[i++] = DateTime.Parse(row["DATE_0203"].ToString());
                }

                return result;
            }
            catch (Exception e)
            {
                // The error is logged with the interval and then rethrown, so callers still see
                // the original exception.
                Log.Error(e, "Can't get holidays from {0} to {1}", pDateFrom, pDateTo);
                throw;
            }
        }

        /// <summary>
        /// Sigle database procedure load planning visits and its address and load they visits with address
        /// </summary>
        /// <param name="pOnlyClosedAndCompleted">Controled with this param</param>
        /// <param name="pScheduleDay">Schedule day whose owner and date are used</param>
        /// <returns>List of visits with their addresses</returns>
        public List<ActivityAndAddressVO> getVisitsWithAddress(bool pOnlyClosedAndCompleted, ScheduleDayVO pScheduleDay)
        {
            var result = new List<ActivityAndAddressVO>();

            int i = 0;

            SqlParameter[] sqlParams = new SqlParameter[3];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pScheduleDay.Owner));
            sqlParams[i++] = SqlHelper.createSqlParameter("@DATE_0201", SqlDbType.DateTime, getParameterValue(pScheduleDay.Date));
            // When true, the procedure is asked to return only closed and completed visits.
            sqlParams[i++] = SqlHelper.createSqlParameter("@OnlyClosedAndCompleted", SqlDbType.Bit, pOnlyClosedAndCompleted);

            var ds = SqlHelper.ExecuteDataset("proc_T0201_SCHEDULEDAY_getVisitsWithAddress", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
                return result;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var activity = new ActivityVO();
                var address = new AddressVO();
                
                // Each row holds both activity and address columns; both populators read the same
                // row and keep only the columns they know.
                ActivityDO.Instance.populateVO(activity, row, false);
                AddressDO.Instance.populateVO(address, row);
                
                result.Add(new ActivityAndAddressVO(activity, address));
            }

            return result;
        }

        /// <summary>
        /// Find the Last ScheduleDayDate
        /// </summary>
        /// <param name="pUser">Owner of the schedule days</param>
        /// <returns>Date of the last closed schedule day or default date if none found</returns>
        public DateTime findLastClosedForUser(UserVO pUser)
        {
            var sqlParam = SqlHelper.createSqlParameter(
                "@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));

            const string sqlQuery = "proc_T0201_SCHEDULEDAY_find_LASTCLOSED_for_Owner";
            SqlParameter[] parameters = { sqlParam };

            var result = SqlHelper.ExecuteScalar(
                sqlQuery,
                parameters,
                CommandType.StoredProcedure, 300, false);

            // A NULL or missing result is not a DateTime, so the method falls back to
            // default(DateTime), which is DateTime.MinValue; callers should treat that as "none
            // found".
            if(result is DateTime time) 
                return time;
            else 
                return new DateTime();
        }
        #endregion
    }
}
