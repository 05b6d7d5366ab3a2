/*
 * Reads and writes expense diary periods through SQL Server stored procedures, one per operation.
 * Every read path creates a PeriodVO per returned row and fills it through populateVO, which turns
 * the string status into the PeriodStatus enum and DBNull dates into DateTime.MinValue. The save
 * paths reverse this: mapStatusEnum turns the enum back into text and MinValue warn and close
 * dates become NULL. Saves read the InputOutput id back into the VO, so a new period receives the
 * key the procedure assigns.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
    public class PeriodDO : BaseDO
    {
        #region Singleton
        /// <summary>
        /// Created lazily on the first Instance read and then reused; the public constructor still
        /// allows separate instances.
        /// </summary>
        private static PeriodDO _instance = null;
        public static PeriodDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PeriodDO();
                }
                return _instance;
            }
        }
        #endregion

        public PeriodDO()
        {
        }

        /// <summary>
        /// Compares in upper case, so "open", "Open" and "OPEN" all give Open. Any other text,
        /// including an empty string, gives NotSet.
        /// </summary>
        private PeriodVO.PeriodStatus mapStatusKey(string pKey)
        {
            if (pKey.ToUpper().Equals("OPEN"))
                return PeriodVO.PeriodStatus.Open;
            if (pKey.ToUpper().Equals("CLOSED"))
                return PeriodVO.PeriodStatus.Closed;
            return PeriodVO.PeriodStatus.NotSet;
        }
        /// <summary>
        /// Inverse of mapStatusKey; NotSet becomes "", so a period without a status is saved with
        /// an empty status string.
        /// </summary>
        private string mapStatusEnum(PeriodVO.PeriodStatus pStatus)
        {
            if (pStatus == PeriodVO.PeriodStatus.Open)
                return "OPEN";
            if (pStatus == PeriodVO.PeriodStatus.Closed)
                return "CLOSED";
            return "";
        }
        /// <summary>
        /// Leaves out the base columns, and as a result IsLoaded ends up false.
        /// </summary>
        public void populateVO(PeriodVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks the columns the result set actually has, so a column missing from a procedure's
        /// output leaves the matching VO property unchanged instead of failing. Date columns that
        /// are NULL become DateTime.MinValue.
        /// </summary>
        public void populateVO(PeriodVO vo, DataRow dr, Boolean populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dc.ColumnName.Equals("ID_3001"))
                    vo.Id = (Guid)dr[dc];
                else if (dc.ColumnName.Equals("TITLE_3001"))
                    vo.Title = dr[dc].ToString();
                else if (dc.ColumnName.Equals("DATESTART_3001"))
                    vo.DateStart = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                else if (dc.ColumnName.Equals("DATEEND_3001"))
                    vo.DateEnd = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                else if (dc.ColumnName.Equals("DATEWARN_3001"))
                    vo.DateWarn = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                else if (dc.ColumnName.Equals("DATECLOSE_3001"))
                    vo.DateClose = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                else if (dc.ColumnName.Equals("STATUS_3001"))
                    vo.Status = mapStatusKey(dr[dc].ToString());
                else if (dc.ColumnName.Equals("SORDER_3001"))
                    vo.SortNo = (int)dr[dc];
            }
            // IsLoaded follows the flag, so only a fill that included the base columns marks the
            // VO as loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks the period up by vo.Id and fills that same VO with the first row. It returns false
        /// and leaves the VO unchanged when no row comes back.
        /// </summary>
        public bool find(PeriodVO vo)
        {
            SqlParameter[] para = new SqlParameter[1];
            para[0] = SqlHelper.createSqlParameter("@ID_3001", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_find", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            this.populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }
        /// <summary>
        /// Finds the period whose start date matches pFirstDayOfMonth and fills pVO in place. Rows
        /// past the first are ignored.
        /// </summary>
        public bool find(PeriodVO pVO, DateTime pFirstDayOfMonth)
        {
            SqlParameter[] para = new SqlParameter[1];
            para[0] = SqlHelper.createSqlParameter("@DATESTART_3001", SqlDbType.DateTime, pFirstDayOfMonth);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_find_by_StartDate", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            this.populateVO(pVO, ds.Tables[0].Rows[0], true);
            return true;
        }
        /// <summary>
        /// Sends the editable fields plus the change user; the sort order is not sent here.
        /// DateWarn and DateClose at DateTime.MinValue go out as NULL, which mirrors populateVO,
        /// but DateStart and DateEnd are sent as they are.
        /// </summary>
        public bool save(PeriodVO pVO, UserVO pChangeUser)
        {
            int i = 0;

            SqlParameter[] para = new SqlParameter[8];
            para[i++] = SqlHelper.createSqlParameter("@ID_3001", System.Data.ParameterDirection.InputOutput, System.Data.SqlDbType.UniqueIdentifier, pVO.Id);
            para[i++] = SqlHelper.createSqlParameter("@TITLE_3001", System.Data.SqlDbType.NVarChar, 250, pVO.Title);
            para[i++] = SqlHelper.createSqlParameter("@DATESTART_3001", System.Data.SqlDbType.DateTime, pVO.DateStart);
            para[i++] = SqlHelper.createSqlParameter("@DATEEND_3001", System.Data.SqlDbType.DateTime, pVO.DateEnd);
            para[i++] = SqlHelper.createSqlParameter("@DATEWARN_3001", System.Data.SqlDbType.DateTime, (pVO.DateWarn == DateTime.MinValue) ? null : pVO.DateWarn);
            para[i++] = SqlHelper.createSqlParameter("@DATECLOSE_3001", System.Data.SqlDbType.DateTime, (pVO.DateClose == DateTime.MinValue) ? null : pVO.DateClose);
            para[i++] = SqlHelper.createSqlParameter("@STATUS_3001", System.Data.SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            para[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            i = SqlHelper.ExecuteNonQuery("proc_T3001_EDPERIOD_save", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The procedure writes the resulting key into the InputOutput parameter, so a VO saved
            // without a key gets its new id here.
            pVO.Id = (Guid)para[0].Value;
            return true;
        }
        /// <summary>
        /// Unlike save, this passes the sort order and the audit columns (add and change date and
        /// user, flag) straight from the VO. It does not use a separate change user, so the stored
        /// values are the ones the VO carries.
        /// </summary>
        public bool SyncSave(PeriodVO pVO)
        {
            int i = 0;

            SqlParameter[] para = new SqlParameter[13];
            para[i++] = SqlHelper.createSqlParameter("@ID_3001", System.Data.ParameterDirection.InputOutput, System.Data.SqlDbType.UniqueIdentifier, pVO.Id);
            para[i++] = SqlHelper.createSqlParameter("@TITLE_3001", System.Data.SqlDbType.NVarChar, 250, pVO.Title);
            para[i++] = SqlHelper.createSqlParameter("@DATESTART_3001", System.Data.SqlDbType.DateTime, pVO.DateStart);
            para[i++] = SqlHelper.createSqlParameter("@DATEEND_3001", System.Data.SqlDbType.DateTime, pVO.DateEnd);
            para[i++] = SqlHelper.createSqlParameter("@DATEWARN_3001", System.Data.SqlDbType.DateTime, (pVO.DateWarn == DateTime.MinValue) ? null : pVO.DateWarn);
            para[i++] = SqlHelper.createSqlParameter("@DATECLOSE_3001", System.Data.SqlDbType.DateTime, (pVO.DateClose == DateTime.MinValue) ? null : pVO.DateClose);
            para[i++] = SqlHelper.createSqlParameter("@STATUS_3001", System.Data.SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            para[i++] = SqlHelper.createSqlParameter("@SORDER_3001", System.Data.SqlDbType.Int, pVO.SortNo);
            para[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", System.Data.SqlDbType.DateTime, pVO.CreatedDate);
            para[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.CreatedUser);
            para[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", System.Data.SqlDbType.DateTime, pVO.ChangedDate);
            para[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pVO.ChangedUser);
            para[i++] = SqlHelper.createSqlParameter("@FLAG_0001", System.Data.SqlDbType.Char, 1, pVO.Flag);
            i = SqlHelper.ExecuteNonQuery("proc_T3001_EDPERIOD_save_sync", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)para[0].Value;
            return true;
        }
        /// <summary>
        /// Builds a VO from a raw row, base columns included, and saves it through
        /// SyncSave(PeriodVO).
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, pData, true);
                
                return SyncSave(vo);
            }
            catch (Exception x)
            {
                // Attaches the failing row to the exception under "Params" for the caller. The
                // bare throw then rethrows the same exception with its original stack trace.
                x.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }
        /// <summary>
        /// Identifies the period only by pVO.Id; the change user is passed along, with an empty
        /// login name sent as NULL.
        /// </summary>
        public bool delete(PeriodVO pVO, UserVO pChangeUser)
        {
            int i = 0;

            SqlParameter[] para = new SqlParameter[2];
            para[i++] = SqlHelper.createSqlParameter("@ID_3001", System.Data.SqlDbType.UniqueIdentifier, pVO.Id);
            para[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            i = SqlHelper.ExecuteNonQuery("proc_T3001_EDPERIOD_delete", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }
        /// <summary>
        /// Calls the list procedure without parameters and returns an untyped ArrayList of fully
        /// loaded PeriodVO objects.
        /// </summary>
        public ArrayList listAll()
        {
            ArrayList results = new ArrayList();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list", null, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, dr, true);
                results.Add(vo);
            }

            return results;
        }
        /// <summary>
        /// Writes only the status of the period given by pVO.Id; title, dates and sort order are
        /// not sent.
        /// </summary>
        public bool updateStatus(PeriodVO pVO, UserVO pChangeUser)
        {
            int i = 0;

            SqlParameter[] para = new SqlParameter[3];
            para[i++] = SqlHelper.createSqlParameter("@ID_3001", System.Data.SqlDbType.UniqueIdentifier, pVO.Id);
            para[i++] = SqlHelper.createSqlParameter("@STATUS_3001", System.Data.SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            para[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            i = SqlHelper.ExecuteNonQuery("proc_T3001_EDPERIOD_update_Status", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Fills the VOs without base columns, so each result has IsLoaded set to false. The start
        /// date is passed through getParameterValue rather than as a raw DateTime.
        /// </summary>
        public ArrayList getPeriodsForMissingDiaries(UserVO pOwner, DateTime pDateStart)
        {
            ArrayList results = new ArrayList();

            int i = 0;
            SqlParameter[] para = new SqlParameter[2];
            para[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, pOwner.Id);
            para[i++] = SqlHelper.createSqlParameter("@DATESTART_3001", System.Data.SqlDbType.DateTime, BaseDO.getParameterValue(pDateStart));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_find_Periods_For_Missing_Diaries", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, dr);
                results.Add(vo);
            }

            return results;
        }

        /// <summary>
        /// Same parameters and row handling as getPeriodsForMissingDiaries, but calls the procedure
        /// for periods that already have diaries for the owner.
        /// </summary>
        public ArrayList getPeriodsForExistingDiaries(UserVO pOwner, DateTime pDateStart)
        {
            ArrayList results = new ArrayList();

            int i = 0;
            SqlParameter[] para = new SqlParameter[2];
            para[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", System.Data.SqlDbType.UniqueIdentifier, pOwner.Id);
            para[i++] = SqlHelper.createSqlParameter("@DATESTART_3001", System.Data.SqlDbType.DateTime, BaseDO.getParameterValue(pDateStart));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_find_Periods_For_Existing_Diaries", para, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, dr);
                results.Add(vo);
            }

            return results;
        }

        public List<PeriodVO> ListPeriodsForYear(int pYear)
        {
            List<PeriodVO> results = new List<PeriodVO>();

            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(SqlHelper.createSqlParameter("@YEAR", SqlDbType.Int, pYear));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list_for_year", para.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // A null DataSet, no tables or no rows all give an empty list, never null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return results;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, dr, true);
                results.Add(vo);
            }

            return results;
        }

        /// <summary>
        /// Passes the bounds as given, so whether they are inclusive is decided by the procedure.
        /// Results are fully loaded VOs in the order the procedure returns them, and an empty or
        /// missing result gives an empty list.
        /// </summary>
        public List<PeriodVO> ListPeriodsFromTo(DateTime from, DateTime to)
        {
            List<PeriodVO> results = new List<PeriodVO>();

            List<SqlParameter> para = new List<SqlParameter>();
            para.Add(SqlHelper.createSqlParameter("@FROM", SqlDbType.DateTime, from));
            para.Add(SqlHelper.createSqlParameter("@TO", SqlDbType.DateTime, to));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list_from_to", para.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return results;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PeriodVO vo = new PeriodVO();
                this.populateVO(vo, dr, true);
                results.Add(vo);
            }

            return results;
        }
    }
}
