/*
 * Maps the rows that stored procedures return to EDEntryTrackingEntryVO objects, and sends those
 * objects' values back to procedures to find, list, save, sync-save and delete them. Every read
 * runs SqlHelper.ExecuteDataset, takes only the first table, and passes each row to populateVO.
 * populateVO matches cells by column name and skips DBNull cells. FindForTDEntry and
 * FindForEDEntry also build a full tracking value and car from the same row, so their procedures
 * must return the joined columns. One shared instance is created on first use by Instance and can
 * be replaced through its setter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using dalnetix.Data.Sql.Tracking;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDEntryTrackingEntryDO : BaseDO
    {
        /// <summary>
        /// Shared instance behind Instance: null until the getter first runs or the setter assigns
        /// one.
        /// </summary>
        private static EDEntryTrackingEntryDO _instance;

        public EDEntryTrackingEntryDO()
        {
        }

        public static EDEntryTrackingEntryDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EDEntryTrackingEntryDO();
                }

                return _instance;
            }
            // Replaces the shared instance, for example with a subclass. Assigning null makes the
            // next get build a fresh EDEntryTrackingEntryDO.
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Maps only this table's columns: base fields stay untouched and IsLoaded ends up false.
        /// </summary>
        public void populateVO(EDEntryTrackingEntryVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table, so rows with extra joined columns can be passed;
        /// names the switch does not list are ignored. When populateBaseVO is true,
        /// populateBaseValueObject runs once per non-null column, before the switch.
        /// </summary>
        public void populateVO(EDEntryTrackingEntryVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // A DBNull cell is skipped for both base and specific mapping, so the object keeps
                // its previous value; for example, a null VALUE_3015 leaves Value as it was.
                if (dr[col] == DBNull.Value)
                    continue;

                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, col, dr);
                }

                switch (col.ColumnName)
                {
                    case "ID_3015":
                        vo.Id = (Guid)dr[col];
                        break;
                    case "ID_3002_EDENTRY":
                        // Only the key is set here. The referenced objects (entry, car, tracking
                        // value) are key-only shells unless a caller fills them later.
                        vo.EDEntry = new EntryVO((Guid)dr[col]);
                        break;
                    case "ID_3055_CAR":
                        vo.Car = new CarVO((Guid)dr[col]);
                        break;
                    case "VALUE_3015":
                        vo.Value = dr[col].ToString();
                        break;
                    case "ID_3053_TRACKINGVALUE":
                        vo.TrackingValue = new TrackingValueVO((Guid)dr[col]);
                        break;
                }
            }

            // IsLoaded follows the flag, not whether any column matched: a row of all-null cells
            // read with true still marks the object loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the passed object in place and returns that same object, or returns null when the
        /// procedure finds no row; only the first row is read.
        /// </summary>
        public EDEntryTrackingEntryVO Find(EDEntryTrackingEntryVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3015", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3015_EDENTRYTRACKINGENTRY_find", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Returns an empty list rather than null when the procedure yields no rows.
        /// </summary>
        public List<EDEntryTrackingEntryVO> List()
        {
            List<EDEntryTrackingEntryVO> list = new List<EDEntryTrackingEntryVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3015_EDENTRYTRACKINGENTRY_list", null);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDEntryTrackingEntryVO vo = new EDEntryTrackingEntryVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }

        public List<EDEntryTrackingEntryVO> FindForTDEntry(Guid pTDEntryId)
        {
            List<EDEntryTrackingEntryVO> list = new List<EDEntryTrackingEntryVO>();
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3052_ENTRY", SqlDbType.UniqueIdentifier, pTDEntryId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3015_EDENTRYTRACKINGENTRY_findForTDEntry", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDEntryTrackingEntryVO vo = new EDEntryTrackingEntryVO();
                populateVO(vo, dr, true);
                TrackingValueVO trackingValue = new TrackingValueVO();
                // Overwrites the key-only TrackingValue that populateVO set from
                // ID_3053_TRACKINGVALUE with one filled from the joined ID_3053/FIELD/VALUE/SORDER
                // columns of the same row.
                populateTrackingValue(trackingValue, dr, false);
                vo.TrackingValue = trackingValue;
                // Likewise replaces the key-only CarVO with one that CarDO fills from the same
                // row.
                vo.Car = CarDO.Instance.PopulateVO(dr, false);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// EDEntry, Car and TrackingValue must be non-null, because their Id is read directly.
        /// Returns true whenever the procedure call returns.
        /// </summary>
        public bool SaveValue(EDEntryTrackingEntryVO pEDEntryTrackingEntry, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[6];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3015", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.EDEntry.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.Car.Id);
            // An empty login name is sent as NULL; LoginName itself must not be null, or Equals
            // throws.
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3053_TRACKINGVALUE", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.TrackingValue.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@VALUE_3015", SqlDbType.NVarChar, pEDEntryTrackingEntry.Value);
            SqlHelper.ExecuteNonQuery("proc_T3015_EDENTRYTRACKINGENTRY_save", parameters);

            return true;
        }

        /// <summary>
        /// Unlike SaveValue, this sends the audit stamps (created and changed date and user) stored
        /// on the object, so the written row keeps the stamps of its source. The nine parameters
        /// fill the array exactly.
        /// </summary>
        public bool SyncSave(EDEntryTrackingEntryVO pEDEntryTrackingEntry)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[9];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3015", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.EDEntry.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.Car.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pEDEntryTrackingEntry.CreatedDate);
            parameters[index++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pEDEntryTrackingEntry.CreatedUser);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pEDEntryTrackingEntry.ChangedDate);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pEDEntryTrackingEntry.ChangedUser);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3053_TRACKINGVALUE", SqlDbType.UniqueIdentifier, pEDEntryTrackingEntry.TrackingValue.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@VALUE_3015", SqlDbType.NVarChar, pEDEntryTrackingEntry.Value);
            SqlHelper.ExecuteNonQuery("proc_T3015_EDENTRYTRACKINGENTRY_save_sync", parameters);

            return true;
        }

        /// <summary>
        /// Converts a raw row, base fields included, into a VO and forwards it to the VO overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                EDEntryTrackingEntryVO vo = new EDEntryTrackingEntryVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the failing row to the exception under "Params"; the bare throw keeps
                // the original stack trace.
                ex.Data.Add("Params", new DataRow[]{pData});
                throw;
            }
        }

        public List<EDEntryTrackingEntryVO> FindForEDEntry(EntryVO pEDEntry)
        {
            List<EDEntryTrackingEntryVO> list = new List<EDEntryTrackingEntryVO>();
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3002", SqlDbType.UniqueIdentifier, pEDEntry.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3015_EDENTRYTRACKINGENTRY_findForEDEntry", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDEntryTrackingEntryVO vo = new EDEntryTrackingEntryVO();
                populateVO(vo, dr, true);
                TrackingValueVO trackingValue = new TrackingValueVO();
                populateTrackingValue(trackingValue, dr, false);
                vo.TrackingValue = trackingValue;
                vo.Car = CarDO.Instance.PopulateVO(dr, false);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// Sends only the Id and the change user, with an empty login name sent as NULL; returns
        /// true once the call returns.
        /// </summary>
        public bool delete(EDEntryTrackingEntryVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3015", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3015_EDENTRYTRACKINGENTRY_delete", parameters);

            return true;
        }

        /// <summary>
        /// Same column walk as populateVO, but for the joined tracking-value columns. Both callers
        /// pass false, so base fields are not read from the row.
        /// </summary>
        private void populateTrackingValue(TrackingValueVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] == DBNull.Value)
                    continue;

                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, col, dr);
                }

                switch (col.ColumnName)
                {
                    case "ID_3053":
                        vo.Id = (Guid)dr[col];
                        break;
                    case "ID_3052_ENTRY":
                        vo.Entry = new TrackingEntryVO((Guid)dr[col]);
                        break;
                    case "FIELD_3053":
                        vo.Field = dr[col].ToString();
                        break;
                    case "VALUE_3053":
                        vo.Value = dr[col].ToString();
                        break;
                    case "SORDER_3053":
                        vo.Sorder = (int)dr[col];
                        break;
                }
            }

            // Set to true whatever the flag, unlike populateVO; SORDER_3053 must be an int column
            // for the cast above to succeed.
            vo.IsLoaded = true;
        }
    }
}
