/*
 * Reads and writes rows of transfer-order instance state records through stored procedures, and
 * turns each result row into a TOtemplateInstanceStateVO. Callers reach it through the lazily
 * created shared Instance. Find, List and the DataRow overload of SyncSave all send rows through
 * populateVO, which maps known columns onto the value object. SaveValue and the VO overload of
 * SyncSave go the other way, packing the object's fields into named parameters for a save
 * procedure.
 */
namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TelsaVio.Data.Sql;
    using Microsoft.Data.SqlClient;
    using welvolor.dalnetix.Core.Values.TransferOrder;
    using TelsaVio.Core.Values;

    public class TOtemplateInstanceStateDO : BaseDO
    {
        private static TOtemplateInstanceStateDO _instance;

        public TOtemplateInstanceStateDO() : base()
        {
        }

        /// <summary>
        /// Shared instance, built on first read if none has been set; the setter replaces the
        /// object every later read returns.
        /// </summary>
        public static TOtemplateInstanceStateDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TOtemplateInstanceStateDO();
                }
                return _instance;
            }

            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Maps columns without base fields, so the object ends with IsLoaded false.
        /// </summary>
        public void populateVO(TOtemplateInstanceStateVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table. DBNull columns are skipped, so the matching
        /// property keeps whatever it held before. Columns not named in the switch are ignored.
        /// Base fields are filled per non-null column, ahead of the switch, only when
        /// populateBaseVO is true. The related instance and state are built only from their Guid
        /// keys.
        /// </summary>
        public void populateVO(TOtemplateInstanceStateVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }

                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }

                switch (dc.ColumnName)
                {
                    case "ID_0654":
                        vo.Id = (System.Guid)dr[dc];
                        break;
                    case "DATE_0654":
                        vo.Date = getDateTimeValue(dr[dc]);
                        break;
                    case "ID_0651_TOINSTANCE":
                        vo.TOinstance = new TOtemplateInstanceVO((System.Guid)dr[dc]);
                        break;
                    case "ID_0023_STATE":
                        vo.State = new TOtemplateInstanceStateTypeVO((System.Guid)dr[dc]);
                        break;
                }
            }
            // IsLoaded reflects only whether base fields were requested, not whether any column
            // matched.
            vo.IsLoaded = populateBaseVO;
        }
        
        /// <summary>
        /// Looks up by vo.Id and fills the same object it was given, with base fields, from the
        /// first returned row. It returns that object, or null when no row comes back.
        /// </summary>
        public TOtemplateInstanceStateVO Find(TOtemplateInstanceStateVO vo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0654", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0654_TOINSTANCESTATE_find", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);

            return vo;
        }

        /// <summary>
        /// Returns a new, fully populated object per row, or an empty list when the procedure
        /// returns no rows.
        /// </summary>
        public List<TOtemplateInstanceStateVO> List()
        {
            List<TOtemplateInstanceStateVO> retVal = new List<TOtemplateInstanceStateVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0654_TOINSTANCESTATE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOtemplateInstanceStateVO vo = new TOtemplateInstanceStateVO();
                populateVO(vo, dr, true);
                retVal.Add(vo);
            }

            return retVal;
        }

        /// <summary>
        /// Saves the four core fields plus the login name of the changing user. TOinstance and
        /// State must be non-null because their Id is read. The method returns true whenever the
        /// call does not throw.
        /// </summary>
        public bool SaveValue(TOtemplateInstanceStateVO pTOinstanceState, UserVO pChangeUser)
        {
            int index = 0;

            SqlParameter[] param = new SqlParameter[5];
            param[index++] = SqlHelper.createSqlParameter("@ID_0654", SqlDbType.UniqueIdentifier, pTOinstanceState.Id);
            param[index++] = SqlHelper.createSqlParameter("@DATE_0654", SqlDbType.DateTime, pTOinstanceState.Date);
            param[index++] = SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, pTOinstanceState.TOinstance.Id);
            param[index++] = SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, pTOinstanceState.State.Id);
            // An empty login name is sent as null rather than as an empty string.
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            index = SqlHelper.ExecuteNonQuery("proc_T0654_TOINSTANCESTATE_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Unlike SaveValue, passes the audit dates and users stored on the object itself to the
        /// sync save procedure, so those values are written as carried rather than taken from a
        /// current user.
        /// </summary>
        public bool SyncSave(TOtemplateInstanceStateVO pTOinstanceState)
        {
            int index = 0;

            SqlParameter[] param = new SqlParameter[8];
            param[index++] = SqlHelper.createSqlParameter("@ID_0654", SqlDbType.UniqueIdentifier, pTOinstanceState.Id);
            param[index++] = SqlHelper.createSqlParameter("@DATE_0654", SqlDbType.DateTime, pTOinstanceState.Date);
            param[index++] = SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, pTOinstanceState.TOinstance.Id);
            param[index++] = SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, pTOinstanceState.State.Id);
            param[index++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pTOinstanceState.CreatedDate);
            param[index++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pTOinstanceState.CreatedUser);
            param[index++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pTOinstanceState.ChangedDate);
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pTOinstanceState.ChangedUser);
            index = SqlHelper.ExecuteNonQuery("proc_T0654_TOINSTANCESTATE_save_sync", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Builds a fully populated object from an incoming row and saves it through the VO
        /// overload. On any failure the source row is attached to the exception's Data under
        /// "Params", and the exception is rethrown with its original stack.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                TOtemplateInstanceStateVO tOinstanceState = new TOtemplateInstanceStateVO();
                populateVO(tOinstanceState, pData, true);
                return SyncSave(tOinstanceState);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }
    }
}
