/*
 * Reads and writes per-column change-log records, each tied to a parent change log by ParentId and
 * holding a column name, old and new values as text, and optional old and new IDs. populateVO maps
 * a row onto a ChangeLogColumnVO. Save writes through the regular procedure, taking the change
 * user from a UserVO. The two SyncSave overloads write through the "_sync" procedure, which takes
 * creation and change dates and users from the VO itself. SyncSave(DataRow) builds a VO from the
 * row and then delegates to SyncSave(ChangeLogColumnVO).
 */
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace TelsaVio.Data.Sql
{
    public class ChangeLogColumnDO : BaseDO
    {
        #region Singleton

        /// <summary>
        /// Shared instance, created on first access to Instance.
        /// </summary>
        static ChangeLogColumnDO _instance;

        private ChangeLogColumnDO()
        { }

        public static ChangeLogColumnDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ChangeLogColumnDO();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Fills without base data, so IsLoaded ends up false.
        /// </summary>
        public void populateVO(
            ChangeLogColumnVO vo,
            DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Columns are matched by name and unknown ones are ignored; a DBNull column leaves the
        /// property unchanged. For example, a row with a NULL ID_OLD_9205 keeps OriginalId at its
        /// previous value. IsLoaded ends up equal to populateBaseVO.
        /// </summary>
        public void populateVO(
            ChangeLogColumnVO vo,
            DataRow dr,
            bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    //Populate revision data
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_9205":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_9200_CHANGELOG":
                            vo.ParentId = (Guid)dr[col];
                            break;
                        case "COL_NAME_9205":
                            vo.ColumnName = dr[col].ToString();
                            break;
                        case "VAL_OLD_9205":
                            vo.OriginalValue = dr[col].ToString();
                            break;
                        case "VAL_NEW_9205":
                            vo.CurrentValue = dr[col].ToString();
                            break;
                        case "ID_OLD_9205":
                            vo.OriginalId = (Guid)dr[col];
                            break;
                        case "ID_NEW_9205":
                            vo.CurrentId = (Guid)dr[col];
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Sends thirteen parameters, including created and changed date and user, flag and origin,
        /// all taken from pVO rather than from a UserVO. It returns true once the call completes.
        /// </summary>
        public bool SyncSave(ChangeLogColumnVO pVO)
        {
            #region Serialize

            int i = 0;
            SqlParameter[] param = new SqlParameter[13];

            param[i++] = SqlHelper.createSqlParameter("@ID_9205", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_9200_CHANGELOG", SqlDbType.UniqueIdentifier, pVO.ParentId);
            param[i++] = SqlHelper.createSqlParameter("@COL_NAME_9205", SqlDbType.NVarChar, pVO.ColumnName);
            param[i++] = SqlHelper.createSqlParameter("@VAL_OLD_9205", SqlDbType.NVarChar, pVO.OriginalValue);
            param[i++] = SqlHelper.createSqlParameter("@VAL_NEW_9205", SqlDbType.NVarChar, pVO.CurrentValue);
            // A Guid.Empty old or new ID is sent as null; for example, an empty OriginalId gives a
            // null @ID_OLD_9205.
            param[i++] = SqlHelper.createSqlParameter("@ID_OLD_9205", SqlDbType.UniqueIdentifier, pVO.OriginalId.Equals(Guid.Empty) ? null : pVO.OriginalId);
            param[i++] = SqlHelper.createSqlParameter("@ID_NEW_9205", SqlDbType.UniqueIdentifier, pVO.CurrentId.Equals(Guid.Empty) ? null : pVO.CurrentId);
            param[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            param[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            param[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // Origin is sent as the single character produced by the VO's own conversion.
            param[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));

            #endregion

            i = SqlHelper.ExecuteNonQuery("proc_T9205_CHANGELOG_COLUMN_save_sync", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // The ID parameter is input-output at index 0, so the procedure's value replaces
            // pVO.Id.
            pVO.Id = (Guid)param[0].Value;

            return true;
        }

        /// <summary>
        /// Sends no creation date or user. The change user's login name is passed unchanged, and
        /// the ID is read back from the first, input-output parameter as in SyncSave.
        /// </summary>
        public bool Save(ChangeLogColumnVO pVO, UserVO pChangeUser)
        {
            #region Serialize

            List<SqlParameter> param = new List<SqlParameter>();

            param.Add(SqlHelper.createSqlParameter("@ID_9205", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_9200_CHANGELOG", SqlDbType.UniqueIdentifier, pVO.ParentId));
            param.Add(SqlHelper.createSqlParameter("@COL_NAME_9205", SqlDbType.NVarChar, pVO.ColumnName));
            param.Add(SqlHelper.createSqlParameter("@VAL_OLD_9205", SqlDbType.NVarChar, pVO.OriginalValue));
            param.Add(SqlHelper.createSqlParameter("@VAL_NEW_9205", SqlDbType.NVarChar, pVO.CurrentValue));
            param.Add(SqlHelper.createSqlParameter("@ID_OLD_9205", SqlDbType.UniqueIdentifier, pVO.OriginalId.Equals(Guid.Empty) ? null : pVO.OriginalId));
            param.Add(SqlHelper.createSqlParameter("@ID_NEW_9205", SqlDbType.UniqueIdentifier, pVO.CurrentId.Equals(Guid.Empty) ? null : pVO.CurrentId));
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));
            param.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            param.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));

            #endregion

            SqlHelper.ExecuteNonQuery("proc_T9205_CHANGELOG_COLUMN_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)param[0].Value;

            return true;
        }

        /// <summary>
        /// The VO is built with base data, then saved through SyncSave(ChangeLogColumnVO). On any
        /// exception the source row is attached to ex.Data under "Params", and the bare throw
        /// rethrows the exception with its original stack trace.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                ChangeLogColumnVO vo = new ChangeLogColumnVO();
                populateVO(vo, pData, true);

                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }
    }
}
