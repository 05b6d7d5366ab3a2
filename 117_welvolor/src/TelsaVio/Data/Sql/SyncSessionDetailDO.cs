/*
 * Writes the per-entity-type detail records of a sync session and maintains the sync item table.
 * save stores one detail record, which links the session, the business-entity type of pVO.ValObj,
 * the first and last entity ids, the record count and the status. DeletedSyncItems removes items
 * by id together with a maximum sync id. GetMaxSyncItemId reads the current maximum sync id along
 * with the entity types in use.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using NHibernate;
using System.Collections.Generic;
using System.Linq;

namespace TelsaVio.Data.Sql
{
    /// <summary>Mobile Communications Data access layer
    /// Generated from Rational XDE Toolset
    /// Class SyncSessionDetailDO
    /// </summary>
    public class SyncSessionDetailDO : BaseDO
    {

        private static SyncSessionDetailDO _instance;

        public static SyncSessionDetailDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SyncSessionDetailDO();
                }
                
                return _instance;
            }
        }

        private SyncSessionDetailDO()
        {
        }


        /// <summary>
        /// Statuses not listed here are sent as an empty string, the same as for sessions.
        /// </summary>
        private static string mapStatusEnum(SyncSessionDetailVO.SyncSessionDetailStatus pStatus)
        {
            switch (pStatus) 
			{
                case SyncSessionDetailVO.SyncSessionDetailStatus.New :
                    return "NEW";
                case SyncSessionDetailVO.SyncSessionDetailStatus.Failed :
                    return "FAILED";
                case SyncSessionDetailVO.SyncSessionDetailStatus.Completed :
                    return "COMPLETED";
                default :
                    return "";
            }
	}

        #region SAVE METHODS
        /// <summary>
        /// Save
        /// </summary>
        /// <param cref="SyncSessionDetailVO" name="pVO"></param>
        /// <param cref="UserVO" name="pUser"></param>
        public void save(SyncSessionDetailVO pVO, UserVO pChangeUser)
        {
            int idx = 0;
            SqlParameter[] param = new SqlParameter[10];
            // The id is declared InputOutput, but its returned value is not copied back into pVO.
            param[idx++] = SqlHelper.createSqlParameter("@ID_0081", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            param[idx++] = SqlHelper.createSqlParameter("@ID_0080_SYNCSESSION", SqlDbType.UniqueIdentifier, pVO.Session.Id);
            // The business-entity type is taken from the value object the detail describes.
            param[idx++] = SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, getBeTypeId(pVO.ValObj));
            // An empty first or last id and a MinValue change date are sent as null.
            param[idx++] = SqlHelper.createSqlParameter("@ID_0001_BE_FIRST", SqlDbType.UniqueIdentifier, pVO.FirstId == System.Guid.Empty ? null : pVO.FirstId);
            param[idx++] = SqlHelper.createSqlParameter("@ID_0001_BE_LAST", SqlDbType.UniqueIdentifier, pVO.LastId == System.Guid.Empty ? null : pVO.LastId);
            param[idx++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001_LAST", SqlDbType.DateTime, pVO.DateLastChange==DateTime.MinValue?null: pVO.DateLastChange);
            param[idx++] = SqlHelper.createSqlParameter("@RECORDSCNT_0081", SqlDbType.Int, pVO.RecordsCount);
            param[idx++] = SqlHelper.createSqlParameter("@STATUS_0081", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            // Data must not be null, because Equals is called on it; an empty string is sent as
            // null.
            param[idx++] = SqlHelper.createSqlParameter("@DATA_0081", SqlDbType.NText, pVO.Data.Equals("") ? null : pVO.Data);
            // The id of the change user is stored as the record's owner.
            param[idx++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pChangeUser.Id);

            SqlHelper.ExecuteNonQuery("proc_T0081_SYNCSESDETAIL_save",
                                    param,
                                    CommandType.StoredProcedure,
                                    300);

        }
        #endregion



        public void DeletedSyncItems(List<System.Guid> ids, int maxSyncId)
        {
            // A null or empty id list returns at once, without calling the database.
            if (ids == null || ids.Count == 0)
                return;
            int idx = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[idx++] = SqlHelper.createSqlParameter("@MAX_SYNC_ID", SqlDbType.Int, BaseDO.getParameterValue(maxSyncId));
            // Ids are joined with commas in the default guid format of 36 characters each, so two
            // ids give a 73-character string, and each further id adds 37 characters.
            param[idx++] = SqlHelper.createSqlParameter("@LIST_ID_0001",
                                                        SqlDbType.VarChar,
                                                        string.Join(",", ids.ConvertAll<string>(new Converter<Guid, string>(q => q.ToString())).ToArray()));
            SqlHelper.ExecuteNonQuery("proc_T0084_SYNCITEMS_delete",
                                        param,
                                        CommandType.StoredProcedure,
                                        300);
        }

        public int GetMaxSyncItemId(out List<int> usedBeTypes)
        {
            DataSet Ds = SqlHelper.ExecuteDataset("proc_T0084_SYNCITEMS_GetMaxSyncId",
                                         null,
                                         CommandType.StoredProcedure,
                                         300);
            // When no tables come back the method returns 0 and sets the out list to null.
            if (Ds.Tables.Count == 0)
            {
                usedBeTypes = null;
                return 0;
            }

            // When tables do come back, the procedure must return two of them. The second holds
            // int type ids in its first column, and the first must have at least one row, whose
            // first cell is the maximum sync id.
            usedBeTypes = Ds.Tables[1].Rows.Cast<DataRow>().Select(r => (int)r[0]).ToList();
            return (int)Ds.Tables[0].Rows[0][0];
        }

    }
}
