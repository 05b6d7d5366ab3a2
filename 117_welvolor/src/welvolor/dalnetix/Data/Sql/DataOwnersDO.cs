/*
 * Reads and writes data-owner records, each holding a role, a group and a set of access flags,
 * through stored procedures. Instance lazily creates one shared object, but its public setter and
 * constructor allow it to be replaced or bypassed. Every read path funnels through populateVO,
 * which matches column names to properties. The two save paths differ in their audit fields.
 * SaveValue takes a separate change user, while SyncSave sends the created and changed values
 * already on the VO, and its DataRow overload first builds that VO from a row.
 * ListDataOwnerUserIdsForRole reuses the user and person mappers to turn each returned row into a
 * UserVO with its Person filled.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class DataOwnersDO : BaseDO
    {


        #region Constructors

        private static DataOwnersDO _instance;

        public DataOwnersDO() { }
        #endregion Constructors

        #region Properties

        static public DataOwnersDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataOwnersDO();
                }
                return _instance;
            }
            // Assigning a different DataOwnersDO, or null, changes what every later Instance read
            // returns; a null assignment makes the next read create a fresh object.
            set { _instance = value; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Convenience overload that skips the base fields, so the VO ends up with IsLoaded false.
        /// </summary>
        public void populateVO(DataOwnersVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(DataOwnersVO vo, DataRow dr, bool populateBaseVO)
        {
            // Columns that are DBNull or have unrecognised names leave the matching properties as
            // they were. A partial result set therefore fills only the flags it contains.
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, col, dr);

                    switch (col.ColumnName)
                    {
                        case "ID_0030":
                            vo.Id = (System.Guid)dr[col];
                            break;
                        case "ID_0096_ROLE":
                            vo.Role = new RoleVO((System.Guid)dr[col]);
                            break;
                        case "ID_0092_GROUP":
                            vo.Group = new GroupVO((System.Guid)dr[col]);
                            break;
                        case "ACCESS_ONLYMY_0030":
                            // Every access flag goes through getBooleanValue rather than a direct
                            // cast, so all flag columns share one conversion rule.
                            vo.Access_OnlyMy = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_ALL_0030":
                            vo.Access_All = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_SUBORD_0030":
                            vo.Access_Subordinate = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_DEACTIVATED_0030":
                            vo.Access_Deactivated = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_SAMEGEOUNITS_0030":
                            vo.Access_SameGeoUnit = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_SAMEGEOUNITS_AND_USERTYPE_0030":
                            vo.Access_SameGeoUnitAndUserType = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_SAMEUSERTYPE_0030":
                            vo.Access_SameUserType = getBooleanValue(dr[col]);
                            break;
                        case "ACCESS_SUPERVISORS_0030":
                            vo.Access_Supervisor = getBooleanValue(dr[col]);
                            break;
                        case "I_AM_REFERENCED_0030":
                            vo.IAmReferenced = getBooleanValue(dr[col]);
                            break;
                        case "MANAGER_LINE1_0030":
                            vo.ManagerLine1 = getBooleanValue(dr[col]);
                            break;
                    }
                }
            }
            // IsLoaded follows the populateBaseVO argument, not whether any column matched.
            vo.IsLoaded = populateBaseVO;


        }
        /// <summary>
        /// Fills and returns the caller's own VO instead of a new one. Only its Id is read as
        /// input, and null comes back when no row matches.
        /// </summary>
        public DataOwnersVO Find(DataOwnersVO vo)
        {
            SqlParameter[] param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0030", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset
                (
                "proc_T0030_DATAOWNERS_find",
                param,
                CommandType.StoredProcedure,
                300);

            // Only the first row is used if the procedure returns more than one.
            if (ds.Tables[0].Rows.Count == 0)
                return null;

            populateVO(vo, ds.Tables[0].Rows[0], true);

            return vo;
        }
        /// <summary>
        /// Every entry is populated with base fields, so every returned VO is marked loaded. No
        /// rows give an empty list, never null.
        /// </summary>
        public List<DataOwnersVO> List()
        {
            List<DataOwnersVO> VOList = new List<DataOwnersVO>();

            DataSet ds = SqlHelper.ExecuteDataset
                (
                "proc_T0030_DATAOWNERS_list",
                null,
                CommandType.StoredProcedure,
                300);

            if (ds.Tables[0].Rows.Count == 0)
                return VOList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataOwnersVO vo = new DataOwnersVO();
                populateVO(vo, dr, true);
                VOList.Add(vo);
            }

            return VOList;
        }
        public bool SaveValue(DataOwnersVO pDataOwners, UserVO pChangeUser)
        {

            int i = 0;
            #region INPUT
            SqlParameter[] param = new SqlParameter[14];
            param[i++] = SqlHelper.createSqlParameter("@ID_0030", SqlDbType.UniqueIdentifier, pDataOwners.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pDataOwners.Role);
            param[i++] = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, pDataOwners.Group);
            // Each flag compared with "== true" is sent as 1 only when it is true; any other value
            // becomes 0.
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_ONLYMY_0030", SqlDbType.Bit, pDataOwners.Access_OnlyMy == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_ALL_0030", SqlDbType.Bit, pDataOwners.Access_All == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SUBORD_0030", SqlDbType.Bit, pDataOwners.Access_Subordinate == true ? 1 : 0);
            // Placed between the flag parameters; position in the array has no bearing here beyond
            // staying within the fixed length of 14.
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                                     pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEGEOUNITS_0030", SqlDbType.Bit, pDataOwners.Access_SameGeoUnit == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEUSERTYPE_0030", SqlDbType.Bit, pDataOwners.Access_SameUserType == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SUPERVISORS_0030", SqlDbType.Bit, pDataOwners.Access_Supervisor == true ? 1 : 0);

            param[i++] = SqlHelper.createSqlParameter("@ACCESS_DEACTIVATED_0030", SqlDbType.Bit, pDataOwners.Access_Deactivated == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEGEOUNITS_AND_USERTYPE_0030", SqlDbType.Bit, pDataOwners.Access_SameGeoUnitAndUserType == true ? 1 : 0);

            // These two flags are passed as their raw property values rather than mapped to 1 or 0
            // like the others.
            param[i++] = SqlHelper.createSqlParameter("@I_AM_REFERENCED_0030", SqlDbType.Bit, pDataOwners.IAmReferenced);
            param[i++] = SqlHelper.createSqlParameter("@MANAGER_LINE1_0030", SqlDbType.Bit, pDataOwners.ManagerLine1);

            #endregion INPUT
            // The affected-row count is stored in i but unused; the method reports true whenever
            // the call does not throw.
            i = SqlHelper.ExecuteNonQuery("proc_T0030_DATAOWNERS_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }
        /// <summary>
        /// Unlike SaveValue, it carries the VO's own created and changed dates and users, so a
        /// copied record keeps its original audit trail. The array length of 17 must match the
        /// assignments.
        /// </summary>
        public bool SyncSave(DataOwnersVO pDataOwners)
        {
            int i = 0;
            #region INPUT
            SqlParameter[] param = new SqlParameter[17];
            param[i++] = SqlHelper.createSqlParameter("@ID_0030", SqlDbType.UniqueIdentifier, pDataOwners.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pDataOwners.Role);
            param[i++] = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, pDataOwners.Group);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_ONLYMY_0030", SqlDbType.Bit, pDataOwners.Access_OnlyMy == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_ALL_0030", SqlDbType.Bit, pDataOwners.Access_All == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SUBORD_0030", SqlDbType.Bit, pDataOwners.Access_Subordinate == true ? 1 : 0);

            param[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pDataOwners.CreatedDate);
            param[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pDataOwners.CreatedUser);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pDataOwners.ChangedDate);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pDataOwners.ChangedUser);

            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEGEOUNITS_0030", SqlDbType.Bit, pDataOwners.Access_SameGeoUnit == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEUSERTYPE_0030", SqlDbType.Bit, pDataOwners.Access_SameUserType == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SUPERVISORS_0030", SqlDbType.Bit, pDataOwners.Access_Supervisor == true ? 1 : 0);

            param[i++] = SqlHelper.createSqlParameter("@ACCESS_DEACTIVATED_0030", SqlDbType.Bit, pDataOwners.Access_Deactivated == true ? 1 : 0);
            param[i++] = SqlHelper.createSqlParameter("@ACCESS_SAMEGEOUNITS_AND_USERTYPE_0030", SqlDbType.Bit, pDataOwners.Access_SameGeoUnitAndUserType == true ? 1 : 0);

            param[i++] = SqlHelper.createSqlParameter("@I_AM_REFERENCED_0030", SqlDbType.Bit, pDataOwners.IAmReferenced);

            param[i++] = SqlHelper.createSqlParameter("@MANAGER_LINE1_0030", SqlDbType.Bit, pDataOwners.ManagerLine1);

            #endregion INPUT
            i = SqlHelper.ExecuteNonQuery("proc_T0030_DATAOWNERS_save_sync", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }
        /// <summary>
        /// Builds a loaded VO from the row, including base fields, and writes it through the VO
        /// overload. On failure, the row is attached to the exception under "Params" and the
        /// exception is rethrown with its stack intact.
        /// </summary>
        public bool SyncSave(System.Data.DataRow pData)
        {
            DataOwnersVO vo = new DataOwnersVO();
            try
            {
                populateVO(vo, pData, true);

                return SyncSave(vo);
            }
            catch (System.Exception ex)
            {
                ex.Data.Add("Params", new System.Data.DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// A null or empty result yields an empty list. The VOs are filled without base fields, so
        /// each one comes back with IsLoaded false, unlike the VOs that List returns.
        /// </summary>
        public List<DataOwnersVO> ListForRole(RoleVO pRole)
        {
            SqlParameter[] param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(pRole));

            DataSet ds = SqlHelper.ExecuteDataset
                (
                "proc_T0030_DATAOWNERS_list_for_role",
                param,
                CommandType.StoredProcedure,
                300);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return new List<DataOwnersVO>();

            // The list is pre-sized to the row count because every row becomes exactly one entry.
            List<DataOwnersVO> VOList = new List<DataOwnersVO>(ds.Tables[0].Rows.Count);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataOwnersVO vo = new DataOwnersVO();
                populateVO(vo, dr);
                VOList.Add(vo);
            }

            return VOList;

        }

        /// <summary>
        /// All role ids travel in one string parameter; a size of -1 declares it NVARCHAR(MAX), so
        /// any number of roles fits. The watcher is passed alongside through getParameterValue.
        /// </summary>
        public List<UserVO> ListDataOwnerUserIdsForRole(List<RoleVO> pRoles, UserVO pUserWatcher)
        {
            var param = new List<SqlParameter>();

            param.Add(SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, -1, buildIdListSQL(pRoles, false)));
            param.Add(SqlHelper.createSqlParameter("@ID_0090_WATCHER", SqlDbType.UniqueIdentifier, getParameterValue(pUserWatcher)));

            var ds = SqlHelper.ExecuteDataset(
                   "proc_T0030_DATAOWNERS_list_DataOwnerUsers_for_Role",
                    param.ToArray(),
                    CommandType.StoredProcedure,
                    300);

            List<UserVO> userList = new List<UserVO>();

            // Only a missing dataset or table is checked here. An empty table simply leaves the
            // loop with nothing to add.
            if (ds == null || ds.Tables.Count == 0)
                return userList;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var userVO = new UserVO();
                UserDO.Instance.populateVO(userVO, row, false);
                // The same row feeds both mappers, so user and person columns must arrive
                // together. This relies on userVO.Person already existing after UserDO fills the
                // user.
                PersonDO.Instance.populateVO(userVO.Person, row, false);

                userList.Add(userVO);
            }

            return userList;
        }


        #endregion Methods
    }
}
