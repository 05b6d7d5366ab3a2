/*
 * Reads and writes tracking period rows through stored procedures, using a single lazily created
 * instance. Each list method runs a procedure and returns the empty list when the first table has
 * no rows. Otherwise, populateVO fills each row's own and base columns. A PeriodVO is then made
 * sure to exist, and PeriodDO fills it from the same row. SyncSave turns a row supplied by the
 * caller into a value object and writes it, including audit fields, and the procedure's id is
 * copied back into the object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;


using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

using dalnetix.Core.Values.Tracking;

using BaseDO = TelsaVio.Data.Sql.BaseDO;


namespace dalnetix.Data.Sql.Tracking
{
    public class TrackingPeriodDO : BaseDO
    {
        /// <summary>
        /// Created on first access to Instance. The private constructor leaves Instance as the only
        /// way to obtain an object.
        /// </summary>
        private static TrackingPeriodDO _instance;
        public static TrackingPeriodDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrackingPeriodDO();
                }

                return _instance;
            }
        }
        private TrackingPeriodDO() { }

        /// <summary>
        /// Lists the tracking periods of one car. A null car sends a null id instead of calling
        /// getParameterValue on it.
        /// </summary>
        public List<TrackingPeriodVO> listForCar(CarVO pCar)
        {            
            List<TrackingPeriodVO> l = new List<TrackingPeriodVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pCar == null ? null : getParameterValue(pCar.Id)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3051_TRACKINGPERIOD_list_for_Car", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // When the first table has no rows, the empty list is returned early. Otherwise, every
            // row becomes one tracking period.
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return l;
                }
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingPeriodVO vo = new TrackingPeriodVO();

                // Passing true also hands each column to populateBaseValueObject for the shared
                // base fields.
                populateVO(vo, dr, true);

                // Period exists only when the row had a non-null ID_3800_PERIOD. An empty PeriodVO
                // is created otherwise, so that PeriodDO always has an object to fill from the
                // row's period columns.
                if (vo.Period == null)
                {
                    vo.Period = new PeriodVO();
                }

                PeriodDO.Instance.populatePeriodVO(vo.Period, dr, true);


                l.Add(vo);
            }

            return l;
        }



        public List<TrackingPeriodVO> listForCar(dalnetix.Core.Values.Tracking.CarVO pCar, DateTime pFromDate)
        {
            List<TrackingPeriodVO> l = new List<TrackingPeriodVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();            
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pCar == null ? null : getParameterValue(pCar.Id)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE_FROM_3800", SqlDbType.DateTime, getParameterValue(pFromDate)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3051_TRACKINGPERIOD_list_For_Car", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return l;
                }
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingPeriodVO vo = new TrackingPeriodVO();

                populateVO(vo, dr, true);

                if (vo.Period == null)
                {
                    vo.Period = new PeriodVO();
                }

                PeriodDO.Instance.populatePeriodVO(vo.Period, dr, true);

                l.Add(vo);
            }

            return l;
        }

        /// <summary>
        /// Fills vo from each non-null column of the row. Null columns are skipped entirely, so
        /// their properties keep whatever vo already held. When populateBaseVO is true, each column
        /// is first offered to populateBaseValueObject and then matched against the tracking period
        /// columns. Unmatched columns are ignored.
        /// </summary>
        public void populateVO(TrackingPeriodVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dataColumn in dr.Table.Columns)
            {
                if (dr[dataColumn] == DBNull.Value)
                    continue;

                if (populateBaseVO)
                    populateBaseValueObject(vo, dataColumn, dr);
                switch (dataColumn.ColumnName)
                {
                    //BaseVO
                    case "ID_3051": vo.Id = (Guid)dr[dataColumn]; break;
                    //FIVO
                    case "TITLE_3051": vo.Title = dr[dataColumn].ToString(); break;
                    case "DATEWARN_3051": vo.DateWarn = !dr[dataColumn].Equals(DBNull.Value) ? (DateTime)dr[dataColumn] : DateTime.MinValue; break;
                    case "DATECLOSE_3051": vo.DateClose = !dr[dataColumn].Equals(DBNull.Value) ? (DateTime)dr[dataColumn] : DateTime.MinValue; break;
                    //SubDataSets
                    case "ID_3800_PERIOD":
                        // Only the period id is set here. The list methods fill the remaining
                        // period fields through PeriodDO.
                        vo.Period = new PeriodVO((Guid)dr[dataColumn]);
                        break;

                    default: break; ;
                }
            }
            // Set even when no column matched, so an all-null row still yields an object marked as
            // loaded.
            vo.IsLoaded = true;//Ok tot naplnili

        }

        /// <summary>
        /// Lists every tracking period without a filter, using the same per-row mapping as
        /// listForCar.
        /// </summary>
        public List<TrackingPeriodVO> list()
        {
            List<TrackingPeriodVO> l = new List<TrackingPeriodVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3051_TRACKINGPERIOD_list", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return l;
                }
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingPeriodVO vo = new TrackingPeriodVO();

                populateVO(vo, dr, true);

                if (vo.Period == null)
                {
                    vo.Period = new PeriodVO();
                }

                PeriodDO.Instance.populatePeriodVO(vo.Period, dr, true);

                l.Add(vo);
            }

            return l;

        }
        public List<TrackingPeriodVO> listForDates(DateTime pDateFrom, DateTime pDateTo)
        {
            List<TrackingPeriodVO> l = new List<TrackingPeriodVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(pDateFrom)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(pDateTo)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3051_TRACKINGPERIOD_list_for_date_range", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return l;
                }
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingPeriodVO vo = new TrackingPeriodVO();

                populateVO(vo, dr, true);

                if (vo.Period == null)
                {
                    vo.Period = new PeriodVO();
                }

                PeriodDO.Instance.populatePeriodVO(vo.Period, dr, true);

                l.Add(vo);
            }

            return l;


        }
        /// <summary>
        /// Builds a tracking period from a row supplied by the caller, including base fields, and
        /// saves it through the private overload. The row must contain ID_3800_PERIOD, because
        /// saving reads Period.Id.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {

            TrackingPeriodVO vo = new TrackingPeriodVO();

            populateVO(vo, pData, true);

            return SyncSave(vo);
        }

        private bool SyncSave(TrackingPeriodVO pPeriod)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            // @ID_3051 must stay the first parameter. It is InputOutput, and sqlParams[0].Value is
            // read back after the call as the saved id.
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3051", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pPeriod.Id)));
            sqlParams.Add(SqlHelper.createSqlParameter("@TITLE_3051", SqlDbType.NVarChar, 500, getParameterValue(pPeriod.Title)));

            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.Period.Id)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATEWARN_3051", SqlDbType.DateTime, getParameterValue(pPeriod.DateWarn)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATECLOSE_3051", SqlDbType.DateTime, getParameterValue(pPeriod.DateClose)));

            // FIVO
            sqlParams.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pPeriod.CreatedDate));
            // Audit and sync fields are passed as stored, without going through getParameterValue.
            // The user names are declared with size 50, and flag and origin are declared with size
            // 1.
            sqlParams.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pPeriod.CreatedUser));
            sqlParams.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pPeriod.ChangedDate));
            sqlParams.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pPeriod.ChangedUser));
            sqlParams.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pPeriod.Flag));
            // The value object converts its origin into the one-character code the column expects.
            sqlParams.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pPeriod.convertOriginToChar()));

            SqlHelper.ExecuteNonQuery("proc_T3051_TRACKINGPERIOD_save_sync", sqlParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Copies the id the procedure wrote into the InputOutput parameter back to pPeriod, so
            // a newly inserted row's id reaches the caller.
            pPeriod.Id = (Guid)sqlParams[0].Value;

            // Returns true whenever the procedure call did not throw, and any failure surfaces as
            // an exception.
            return true;
        }




        /// <summary>
        /// Looks up vo.Id and, when a row exists, fills vo in place from the first row, base fields
        /// included. When no row matches, the method returns false and vo is left unchanged.
        /// </summary>
        public bool find(TrackingPeriodVO vo)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_3051", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3051_TRACKINGPERIOD_find", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }
    }
}
