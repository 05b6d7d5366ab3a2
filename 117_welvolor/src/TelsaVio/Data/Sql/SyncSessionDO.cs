/*
 * Stores mobile synchronization sessions and asks the database to generate the items a user should
 * sync. save and updateStatus turn the session's enum values into text codes with mapStatusEnum
 * and mapDirectionEnum before sending them. save wraps any failure in a BaseException, adding
 * connection details when the cause is a SqlException. syncGenerateItems runs the item generation
 * procedure for one business-entity type and user, returns the resulting DataSet or null, and
 * stamps the type number on the VO.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Shared;

namespace TelsaVio.Data.Sql
{
    /// <summary>Mobile Communications Data access layer
    /// Generated from Rational XDE Toolset
    /// Class SyncSessionDO
    /// </summary>
    public class SyncSessionDO : BaseDO
    {



        private static SyncSessionDO _instance;

        public static SyncSessionDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SyncSessionDO();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        private SyncSessionDO()
        {
        }

		/// <summary>
		/// Statuses not listed here are sent as an empty string.
		/// </summary>
		private static string mapStatusEnum(SyncSessionVO.SyncSessionStatus pStatus) 
		{
            switch (pStatus) 
			{
                case SyncSessionVO.SyncSessionStatus.New :
                    return "NEW";
                case SyncSessionVO.SyncSessionStatus.Failed :
                    return "FAILED";
                case SyncSessionVO.SyncSessionStatus.Completed :
                    return "COMPLETED";
                default :
                    return "";
            }
		}

		/// <summary>
		/// Directions not listed here are sent as an empty string.
		/// </summary>
		private static string mapDirectionEnum(SyncSessionVO.SyncSessionDirection pDirection) 
		{
            switch (pDirection) 
			{
                case SyncSessionVO.SyncSessionDirection.Send :
                    return "SEND";
                case SyncSessionVO.SyncSessionDirection.Receive :
                    return "RECEIVE";
                case SyncSessionVO.SyncSessionDirection.Download:
                    return "DOWNLOAD";
                default :
                    return "";
            }
		}

        #region SAVE METHODS
        /// <summary>
        /// Save
        /// </summary>
        /// <param cref="SyncSessionVO" name="pVO"></param>
        public void save(SyncSessionVO pVO)
        {
            try
            {
                int idx = 0;
                SqlParameter[] param = new SqlParameter[7];
                // The id is declared InputOutput, but its returned value is not copied back into
                // pVO.
                param[idx++] = SqlHelper.createSqlParameter("@ID_0080", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
                // pVO.Owner and pVO.Data must be non-null, because their members are read here and
                // below.
                param[idx++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
                param[idx++] = SqlHelper.createSqlParameter("@START_0080", SqlDbType.DateTime, pVO.DateStart);
                param[idx++] = SqlHelper.createSqlParameter("@END_0080", SqlDbType.DateTime, pVO.DateEnd == DateTime.MinValue ? null : pVO.DateEnd);
                param[idx++] = SqlHelper.createSqlParameter("@STATUS_0080", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
                param[idx++] = SqlHelper.createSqlParameter("@DIRECTION_0080", SqlDbType.VarChar, 20, mapDirectionEnum(pVO.Direction));
                param[idx++] = SqlHelper.createSqlParameter("@DATA_0080", SqlDbType.NText, pVO.Data.Equals("") ? null : pVO.Data);
                

                // The timeout of 18000 seconds allows the save up to five hours, far longer than
                // the 300 seconds used elsewhere.
                SqlHelper.ExecuteNonQuery("proc_T0080_SYNCSESSION_save",
                                        param,
                                        CommandType.StoredProcedure,
                                        18000);
            }
            catch (SqlException ex)
            {
                // A fresh connection is opened only to report its state and timeout in the
                // message; the using block disposes it as the throw leaves the block.
                using (SqlConnection connection = SqlConnector.SafeOpenConnection(false))
					throw new BaseException("Error on saving SyncSession. Connection state: " + connection.State.ToString() + ", Connection Timeout: " + connection.ConnectionTimeout.ToString(), ex);
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped with a generic message. The BaseException thrown
                // in the SqlException handler is not caught again here, because catch clauses of
                // the same try do not catch each other's throws.
                throw new BaseException("Error on saving SyncSession.", ex);
            }

        }
        #endregion

        #region UPDATE METHODS
        /// <summary>
        /// Only the status is written, matched by the session id. The other session columns are
        /// sent nowhere here.
        /// </summary>
        public void updateStatus(SyncSessionVO pVO)
        {            
            int idx = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[idx++] = SqlHelper.createSqlParameter("@ID_0080", SqlDbType.UniqueIdentifier, pVO.Id);
            param[idx++] = SqlHelper.createSqlParameter("@STATUS_0080", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));

            SqlHelper.ExecuteNonQuery("proc_T0080_SYNCSESSION_update_STATUS",
                                      param,
                                      CommandType.StoredProcedure,
                                      300);
        }
        #endregion



        public DataSet syncGenerateItems(BaseVO pVO, UserVO pUser, int maxSyncItemId)
        {
            SqlParameter[] param = new SqlParameter[3];
            param[0] = SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, getBeTypeId(pVO));
            param[1] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id);
            param[2] = SqlHelper.createSqlParameter("@MAX_SYNC_ID", SqlDbType.Int, maxSyncItemId);

            // The generation call is allowed 3600 seconds, which is one hour.
            DataSet ds = SqlHelper.ExecuteDataset("psync_Generate_Items",
                                    param,
                                    CommandType.StoredProcedure,
                                    3600);
            // Null means there is nothing to sync, whether the DataSet itself, its tables or the
            // first table's rows are missing.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            SqlHelper.convertClientDataTS(ds);
            // The type number is set on pVO only when items were produced; on a null return pVO is
            // left unchanged.
            pVO.BeTypeNumber = (int)getBeTypeId(pVO);
            return ds;
        }

    }
}
