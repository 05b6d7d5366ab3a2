/*
 * Reads and writes history rows for user profile values through stored procedures, mapping each
 * DataRow column by name onto a UserProfileValueHistoryVO. Find, List and GetHistoryForItem all
 * pass rows through populateVO, which fills fields, sets IsLoaded and then replaces Value with
 * Cipher.DecodeText's result when a separate query flags the linked value as encrypted. SaveValue
 * writes one change stamped with the changing user's login. Both SyncSave overloads write full
 * rows including audit dates and users, and the DataRow variant reuses populateVO before restoring
 * the raw stored text. A shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Core;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace welvolor.dalnetix.Data.Sql
{
    public class UserProfileValueHistoryDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance, null until the first read or until a caller assigns it.
        /// </summary>
        private static UserProfileValueHistoryDO _instance;

        /// <summary>
        /// The getter builds an instance only when the field is null, so assigning null makes the
        /// next read create a fresh one; the setter lets callers swap in another instance.
        /// </summary>
        public static UserProfileValueHistoryDO Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new UserProfileValueHistoryDO();
                }
                return UserProfileValueHistoryDO._instance; 
            }
            set { UserProfileValueHistoryDO._instance = value; }
        }

        public UserProfileValueHistoryDO() : base()
        {
        }

        /// <summary>
        /// Shorthand that skips base fields, so IsLoaded ends up false for VOs filled this way.
        /// </summary>
        public void populateVO(UserProfileValueHistoryVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table, so the row may carry any subset of the known
        /// columns, and extra columns fall through the switch untouched.
        /// </summary>
        public void populateVO(UserProfileValueHistoryVO vo, DataRow dr, bool populateBaseVO)
        {

            foreach (DataColumn column in dr.Table.Columns)
            {
                // DBNull columns are skipped entirely, so a VO reused across calls keeps its
                // previous value for such a column rather than being reset.
                if (dr[column] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // Base fields are offered every non-null column, before the switch below
                        // and regardless of whether it matches.
                        populateBaseValueObject(vo, column, dr);
                    }
                    switch (column.ColumnName)
                    {
                        case "ID_0143":
                            // Direct casts like this one need the column to hold a Guid already;
                            // the cases that go through ToString and new Guid also accept the
                            // textual form.
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0142_UPVALUE":
                            // Related VOs get only their id here; their other fields stay
                            // unloaded.
                            vo.UPValue = new UserProfileValueVO(new Guid(dr[column].ToString()));
                            break;
                        case "VALUE_0143":
                            vo.Value = dr[column].ToString();
                            break;
                        case "ID_9140_DATA":
                            vo.Data = new UserProfileValueBinaryDataVO(new Guid(dr[column].ToString()));
                            break;
                        case "ID_0090_OWNER":
                            vo.Owner = new UserVO(new Guid(dr[column].ToString()));
                            break;
                        case "ID_0141_UPITEM":
                            vo.UPItem = new UserProfileItemVO(new Guid(dr[column].ToString()));
                            break;
                        case "NOTE_0143":
                            vo.Note = dr[column].ToString();
                            break;
                        case "ID_3055_CAR":
                            vo.CarId = new Guid(dr[column].ToString());
                            break;
                        case "ID_3800_PERIOD":
                            vo.Period = new PeriodVO(new Guid(dr[column].ToString()));
                            break;
                        case "ID_0220_EVENT":
                            vo.EventId = (Guid)dr[column];
                            break;
                        case "ID_0230_EVENTATTENDEE":
                            vo.EventAttendeeId = (Guid)dr[column];
                            break;
                        case "ID_0600_PRODUCT":
                            vo.Product = new ProductVO((Guid)dr[column]);
                            break;
                        case "ID_3002_EDENTRY":
                            vo.EDEntryId = (Guid)dr[column];
                            break;
                        case "ID_0680_G2N_DISCOUNT":
                            vo.G2NDiscountId = (Guid)dr[column];
                            break;
                        case "ID_0205_ACTIVITYTYPEDETAIL":
                            vo.ActivityId = (Guid)dr[column];
                            break;
                        case "ID_9400_STANDARDREPORT":
                            vo.ReportId = (Guid)dr[column];
                            break;
                    }
                }
            }

            // IsLoaded mirrors the flag, not whether any column matched: a row with only unknown
            // columns still yields true when populateBaseVO is set.
            vo.IsLoaded = populateBaseVO;

            // This runs after the loop so UPValue is set whatever the column order. IsValueCrypted
            // is a database call, so List and GetHistoryForItem make one extra round trip per row
            // that has a non-empty value and a linked UPValue.
            if (vo.Value != null && vo.Value != string.Empty && vo.UPValue != null && IsValueCrypted(vo))
            {
                vo.Value = Cipher.DecodeText(vo.Value);
            }
        }

        /// <summary>
        /// Looks up by vo.Id, fills the caller's own instance and returns it. It returns null when
        /// no row matches and uses only the first row if several come back.
        /// </summary>
        public UserProfileValueHistoryVO Find(UserProfileValueHistoryVO vo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[]{
                SqlHelper.createSqlParameter("@ID_0143", SqlDbType.UniqueIdentifier, vo.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0143_UPVALUEHISTORY_find", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            
            return vo;
        }

        /// <summary>
        /// Builds a new VO with base fields for each row; an empty result yields an empty list
        /// rather than null.
        /// </summary>
        public List<UserProfileValueHistoryVO> List()
        {
            List<UserProfileValueHistoryVO> vo = new List<UserProfileValueHistoryVO>();
            // The list procedure takes no parameters, so every history row is loaded and, where
            // flagged, decoded.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0143_UPVALUEHISTORY_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return vo;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileValueHistoryVO newVO = new UserProfileValueHistoryVO();
                populateVO(newVO, dr, true);
                vo.Add(newVO);
            }

            return vo;
        }

        public bool SaveValue(UserProfileValueHistoryVO pUPValueHistory, UserVO pChangeUser)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // @ID_0143 is declared InputOutput, but this method does not read its output value
            // back into pUPValueHistory.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0143", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPValueHistory.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0142_UPVALUE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.UPValue)));
            // Value is sent as held in the VO; this method encodes nothing.
            sqlParameters.Add(SqlHelper.createSqlParameter("@VALUE_0143", SqlDbType.NVarChar, pUPValueHistory.Value));
            // pChangeUser and its LoginName must be non-null because Equals is called on it; an
            // empty login is sent as null.
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar,50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            // Unlike the other references, a missing Data is sent as Guid.Empty rather than
            // through getParameterValue.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_9140_DATA", SqlDbType.UniqueIdentifier, pUPValueHistory.Data != null ? pUPValueHistory.Data.Id : Guid.Empty));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Owner)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0141_UPITEM", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.UPItem)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NOTE_0143", SqlDbType.NVarChar, pUPValueHistory.Note));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.CarId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Period)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EventId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EventAttendeeId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Product)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EDEntryId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0680_G2N_DISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.G2NDiscountId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0205_ACTIVITYTYPEDETAIL", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.ActivityId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.ReportId)));

            SqlHelper.ExecuteNonQuery("proc_T0143_UPVALUEHISTORY_save", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Returns true unconditionally; this method has no false path.
            return true;
        }

        /// <summary>
        /// Unlike SaveValue, the audit dates and users come from the VO itself, and Value is
        /// declared with a size of 4000.
        /// </summary>
        public bool SyncSave(UserProfileValueHistoryVO pUPValueHistory)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0143", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPValueHistory.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0142_UPVALUE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.UPValue)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@VALUE_0143", SqlDbType.NVarChar, 4000, pUPValueHistory.Value));
            // Here Data goes through getParameterValue instead of SaveValue's Guid.Empty fallback.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_9140_DATA", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Data)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Owner)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0141_UPITEM", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.UPItem)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NOTE_0143", SqlDbType.NVarChar, pUPValueHistory.Note));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pUPValueHistory.CreatedDate));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pUPValueHistory.CreatedUser));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pUPValueHistory.ChangedDate));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pUPValueHistory.ChangedUser));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.CarId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Period)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EventId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EventAttendeeId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.Product)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.EDEntryId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0680_G2N_DISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.G2NDiscountId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0205_ACTIVITYTYPEDETAIL", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.ActivityId)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValueHistory.ReportId)));

            SqlHelper.ExecuteNonQuery("proc_T0143_UPVALUEHISTORY_save_sync", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Turns a raw row into a VO and saves it through the VO overload; any failure gets the row
        /// attached and is rethrown.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                var vo = new UserProfileValueHistoryVO();
                // Base fields are loaded too, because the VO overload sends the audit dates and
                // users.
                this.populateVO(vo, pData, true);
                // The value is synced exactly as stored in the row, not in its decoded form.
                if (pData.Table.Columns.Contains("VALUE_0143") && pData["VALUE_0143"] != System.DBNull.Value)
                {
                    vo.Value = pData["VALUE_0143"].ToString();
                }
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // The row is attached under the Params key in the exception's Data so that
                // handlers can see the input; the bare throw keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Lists the history of one profile value by its Id and returns an empty list when there is
        /// none.
        /// </summary>
        public List<UserProfileValueHistoryVO> GetHistoryForItem(UserProfileValueVO vo)
        {
            List<UserProfileValueHistoryVO> listVO = new List<UserProfileValueHistoryVO>();
            SqlParameter[] sqlParameters = new SqlParameter[]{
                SqlHelper.createSqlParameter("@ID_0142_UPVALUE", ParameterDirection.Input, SqlDbType.UniqueIdentifier, vo.Id) 
            
            };

            var ds = SqlHelper.ExecuteDataset("proc_T0143_UPVALUEHISTORY_listForValue", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return listVO;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileValueHistoryVO newVO = new UserProfileValueHistoryVO();
                populateVO(newVO, dr, true);
                // populateVO sets only UPItem's id, so a fresh item is filled by the item DO,
                // which reads the item's columns from this same row.
                newVO.UPItem = new UserProfileItemVO();
                UserProfileItemDO.Instance.populateVO(newVO.UPItem, dr);
                listVO.Add(newVO);
            }

            return listVO;
        }

        #region IsValueCrypted
        /// <summary>
        /// vo.UPValue must be set, because its Id is read without a check; a missing row counts as
        /// not encrypted.
        /// </summary>
        public bool IsValueCrypted(UserProfileValueHistoryVO vo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[]{
                SqlHelper.createSqlParameter("@ID_0142_UPVALUE", SqlDbType.UniqueIdentifier, vo.UPValue.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0143_UPVALUEHISTORY_isValueCrypted", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            // Only the first cell is read. bool.Parse accepts the text True or False, as a bit
            // column renders, and throws FormatException on anything else, such as 1.
            return bool.Parse(ds.Tables[0].Rows[0][0].ToString());
        }
        #endregion IsValueCrypted
    }
}
