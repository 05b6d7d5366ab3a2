/*
 * Reads and writes COTYPEINGROUP rows through stored procedures; each row links a group to a
 * CoType and carries validity and edit date ranges. One shared instance is reached through
 * Instance. Reads and sync writes both go through populateVO, which copies non-null columns into a
 * CoTypeInGroupVO and marks it loaded only when base fields were also requested. SaveValue records
 * the caller as change user. SyncSave instead passes the stored audit values through unchanged,
 * taken either from a VO or from a DataRow. ListForUser reuses the type and type-detail mappers to
 * return CoTypeVO objects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoTypeInGroupDO : BaseDO
    {
        private static CoTypeInGroupDO _instance = null;
        public CoTypeInGroupDO()
        {
        }

        /// <summary>
        /// Created lazily on the first get. The setter replaces the shared instance, and setting it
        /// to null makes the next get build a fresh one.
        /// </summary>
        public static CoTypeInGroupDO Instance
        {
            get
            {
                if (CoTypeInGroupDO._instance == null)
                {
                    CoTypeInGroupDO._instance = new CoTypeInGroupDO();
                }
                return CoTypeInGroupDO._instance;
            }
            set { CoTypeInGroupDO._instance = value; }
        }

        public void populateVO(CoTypeInGroupVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        /// <summary>
        /// Columns holding DBNull are skipped, so the matching properties keep whatever value the
        /// VO already had. With populateBaseVO true, populateBaseValueObject also sees every
        /// non-null column before the switch, and IsLoaded ends up true. With false, IsLoaded is
        /// set to false even on a VO that was loaded before. Unknown column names are ignored.
        /// </summary>
        public void populateVO(CoTypeInGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    #region CoTypeInGroupVO
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }
                    switch (column.ColumnName)
                    {
                        case "ID_3121":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0092_GROUP":
                            // Group and CoType become new objects that hold only the Guid read
                            // here; their other fields are not loaded.
                            vo.Group = new GroupVO((Guid)dr[column]);
                            break;
                        case "ID_0023_COTYPE":
                            vo.CoType = new CoTypeVO((Guid)dr[column]);
                            break;
                        case "VALIDFROM_3121":
                            vo.ValidFrom = getDateTimeValue(dr[column]);
                            break;
                        case "VALIDTO_3121":
                            vo.ValidTo = getDateTimeValue(dr[column]);
                            break;
                        case "EDITFROM_3121":
                            vo.EditFrom = getDateTimeValue(dr[column]);
                            break;
                        case "EDITTO_3121":
                            vo.EditTo = getDateTimeValue(dr[column]);
                            break;
                    }


                    #endregion CoTypeInGroupVO
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Keyed only by vo.Id. When the procedure returns no row, the VO is left untouched and
        /// null is returned. Otherwise the same VO that was passed in is filled from the first row
        /// and returned.
        /// </summary>
        public CoTypeInGroupVO Find(CoTypeInGroupVO vo)
        {
            SqlParameter[] paramArray = new SqlParameter[]{  
                SqlHelper.createSqlParameter("@ID_3121", SqlDbType.UniqueIdentifier, vo.Id),
            };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3121_COTYPEINGROUP_find", paramArray, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        public List<CoTypeInGroupVO> List()
        {
            List<CoTypeInGroupVO> list = new List<CoTypeInGroupVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3121_COTYPEINGROUP_list", null, CommandType.StoredProcedure);
            // Unlike Find and ListForUser, this checks for the case where the procedure returns no
            // result set at all, and then yields an empty list.
            if (ds.Tables.Count == 0)
            {
                return list;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoTypeInGroupVO vo = new CoTypeInGroupVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Group and CoType must be set, because their Id is read directly. An empty LoginName is
        /// sent as null. The method returns true once ExecuteNonQuery returns, whatever row count
        /// it reports.
        /// </summary>
        public Boolean SaveValue(CoTypeInGroupVO pCoTypeInGroup, UserVO pChangeUser)
        {
            int paramCnt = 0;
            SqlParameter[] param = new SqlParameter[8] {
                SqlHelper.createSqlParameter("@ID_3121",SqlDbType.UniqueIdentifier,pCoTypeInGroup.Id),
                SqlHelper.createSqlParameter("@ID_0092_GROUP",SqlDbType.UniqueIdentifier,pCoTypeInGroup.Group.Id),
                SqlHelper.createSqlParameter("@ID_0023_COTYPE",SqlDbType.UniqueIdentifier,pCoTypeInGroup.CoType.Id),
                SqlHelper.createSqlParameter("@VALIDFROM_3121",SqlDbType.DateTime,pCoTypeInGroup.ValidFrom),
                SqlHelper.createSqlParameter("@VALIDTO_3121",SqlDbType.DateTime,pCoTypeInGroup.ValidTo),
                SqlHelper.createSqlParameter("@EDITFROM_3121",SqlDbType.DateTime,pCoTypeInGroup.EditFrom),
                SqlHelper.createSqlParameter("@EDITTO_3121",SqlDbType.DateTime,pCoTypeInGroup.EditTo),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar, 50,(pChangeUser.LoginName.Equals("")?null:pChangeUser.LoginName)),
            };

            paramCnt = SqlHelper.ExecuteNonQuery("proc_T3121_COTYPEINGROUP_save", param, CommandType.StoredProcedure);

            return true;
        }

        /// <summary>
        /// Sends the creation and change dates and users already stored in the VO, rather than a
        /// current user, to the separate _save_sync procedure. A synchronized row therefore keeps
        /// its audit values.
        /// </summary>
        public Boolean SyncSave(CoTypeInGroupVO pCoTypeInGroup)
        {
            int paramCnt = 0;
            SqlParameter[] param = new SqlParameter[11] {
                SqlHelper.createSqlParameter("@ID_3121",SqlDbType.UniqueIdentifier,pCoTypeInGroup.Id),
                SqlHelper.createSqlParameter("@ID_0092_GROUP",SqlDbType.UniqueIdentifier,pCoTypeInGroup.Group.Id),
                SqlHelper.createSqlParameter("@ID_0023_COTYPE",SqlDbType.UniqueIdentifier,pCoTypeInGroup.CoType.Id),
                SqlHelper.createSqlParameter("@VALIDFROM_3121",SqlDbType.DateTime,pCoTypeInGroup.ValidFrom),
                SqlHelper.createSqlParameter("@VALIDTO_3121",SqlDbType.DateTime,pCoTypeInGroup.ValidTo),
                SqlHelper.createSqlParameter("@EDITFROM_3121",SqlDbType.DateTime,pCoTypeInGroup.EditFrom),
                SqlHelper.createSqlParameter("@EDITTO_3121",SqlDbType.DateTime,pCoTypeInGroup.EditTo),
                SqlHelper.createSqlParameter("@ADDDATE_0001",SqlDbType.DateTime,pCoTypeInGroup.CreatedDate),
                SqlHelper.createSqlParameter("@ADDUSER_0001",SqlDbType.NVarChar, 50,pCoTypeInGroup.CreatedUser),
                SqlHelper.createSqlParameter("@CHANGEDATE_0001",SqlDbType.DateTime,pCoTypeInGroup.ChangedDate),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar, 50,pCoTypeInGroup.ChangedUser),
            };

            paramCnt = SqlHelper.ExecuteNonQuery("proc_T3121_COTYPEINGROUP_save_sync", param, CommandType.StoredProcedure);

            return true;
        }

        /// <summary>
        /// Maps the row with base values included and saves it through the VO overload. Any
        /// exception gets the source row attached under the key "Params" in its Data dictionary. It
        /// is then rethrown with throw;, which keeps the original stack trace.
        /// </summary>
        public Boolean SyncSave(DataRow pData)
        {
            try
            {
                CoTypeInGroupVO vo = new CoTypeInGroupVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Returns CoTypeVO objects, not link records. Each row is fed to both TypeDO and
        /// CoTypeDetailDO, so one row yields a type together with its detail. onlyEditable is sent
        /// to the procedure as a bit, and its effect is decided there.
        /// </summary>
        public List<CoTypeVO> ListForUser(UserVO pUser, bool onlyEditable)
        {
            List<CoTypeVO> list = new List<CoTypeVO>();
            int paramCnt = 0;
            SqlParameter[] param = new SqlParameter[2]{
               SqlHelper.createSqlParameter("@ID_0090_USER",SqlDbType.UniqueIdentifier,pUser.Id),
               SqlHelper.createSqlParameter("@OnlyEditable",SqlDbType.Bit,onlyEditable),
            };


            DataSet ds = SqlHelper.ExecuteDataset("proc_T3121_COTYPEINGROUP_listForUser", param, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoTypeVO vo = new CoTypeVO();
                TypeDO.Instance.populateVO(vo, dr);
                vo.TypeDetail = CoTypeDetailDO.Instance.PopulateVO(dr, true);
                list.Add(vo);
            }
            return list;
        }

    }
}
