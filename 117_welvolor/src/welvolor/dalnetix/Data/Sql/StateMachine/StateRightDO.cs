/*
 * Maps rows of the state-right table to StateRightVO objects and writes them back through stored
 * procedures, with SqlHelper making the database calls. Every read path runs a procedure, takes
 * the first table of the returned DataSet and passes each row to populateVO. populateVO fills only
 * the columns it knows and skips DBNull values. SaveValue records the calling user's login as
 * change user, while the SyncSave overloads pass the audit dates and users already held in the
 * value object. GetStateRightsInDictionary and ListForStateGroupWithRelated also hand each row to
 * TypeDO, RoleDO and RoleDefinitionDO, so the related state and role objects are filled from the
 * same row.
 */
namespace welvolor.dalnetix.Data.Sql.StateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Microsoft.Data.SqlClient;
    using welvolor.dalnetix.Core.Values;
    using TelsaVio.Core.Values;
    using TelsaVio.Data.Sql;
    using welvolor.dalnetix.Core.Values.StateMachine;

    /// <summary>
    /// Data object for state rights.
    /// </summary>
    public class StateRightDO : BaseDO
    {
        /// <summary>
        /// _instance
        /// </summary>
        private static StateRightDO _instance = null;

        /// <summary>
        /// StateRightDO
        /// </summary>
        public StateRightDO()
        {
        }

        /// <summary>
        /// Instance
        /// </summary>
        public static StateRightDO Instance
        {
            // Creates the shared instance on the first read; later reads return that same object
            // until the setter replaces it.
            get
            {
                if (_instance == null)
                    _instance = new StateRightDO();
                return _instance;
            }
            set
            {
                // Lets callers swap in another instance; assigning null makes the next get create
                // a fresh one.
                _instance = value;
            }
        }

        /// <summary>
        /// populateVO
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(StateRightVO vo, DataRow dr)
        {
            // Delegates with base fields turned off, so only the columns in the switch are read
            // and IsLoaded ends up false.
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// populateVO
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        /// <param name="populateBaseVO"></param>
        public void populateVO(StateRightVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // A NULL column leaves the property at whatever value the object already had, so
                // null columns never overwrite earlier data.
                if (dr[column] == System.DBNull.Value)
                    continue;
                // Every non-null column goes to the shared base method before the switch; columns
                // that neither the base method nor the switch handles are ignored.
                if (populateBaseVO)
                    populateBaseValueObject(vo, column, dr);
                switch (column.ColumnName)
                {
                    case "ID_0027":
                        vo.Id = (Guid)dr[column];
                        break;
                    case "ID_0096_ROLE":
                        // Role and State get objects carrying only the id; their other fields are
                        // filled only where a caller runs RoleDO or TypeDO over the same row, as
                        // ListForStateGroupWithRelated does.
                        vo.Role = new RoleVO((Guid)dr[column]);
                        break;
                    case "ID_0023_STATE":
                        vo.State = new MachineStateVO((Guid)dr[column]);
                        break;
                    default: break;
                }
            }
            // IsLoaded mirrors the flag, so an object filled without base fields is marked as not
            // fully loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        ///  Finds the state right with the id of the given value object.
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public StateRightVO Find(StateRightVO vo)
        {
            // Only the id of vo is sent; its other properties play no part in the lookup.
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0027", SqlDbType.UniqueIdentifier, vo.Id),
                                            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0027_STATERIGHT_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // An empty result gives null instead of the passed object; otherwise only the first
            // row is used and vo itself is filled and returned, so the caller's object is changed
            // in place.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            this.populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }
        /// <summary>
        ///  Lists all state rights. 
        /// </summary>
        /// <returns></returns>
        public List<StateRightVO> List()
        {
            List<StateRightVO> tmpList = new List<StateRightVO>();
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0027_STATERIGHT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // With no rows the empty list is returned, never null.
            if (ds.Tables[0].Rows.Count == 0)
                return tmpList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each row gets a new object filled with base fields, so every entry comes back
                // with IsLoaded true.
                StateRightVO tmp = new StateRightVO();
                this.populateVO(tmp, dr, true);
                tmpList.Add(tmp);
            }
            return tmpList;
        }

        /// <summary>
        /// Inserts or updates the state right.
        /// </summary>
        /// <param name="pStateRight"></param>
        /// <returns></returns>
        public bool SaveValue(StateRightVO pStateRight, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0027", SqlDbType.UniqueIdentifier, pStateRight.Id),
                                                SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pStateRight.Role.Id),
                                                SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, pStateRight.State.Id),
                                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName))
                                            };

        // The method returns true whenever this call completes; a failure surfaces only as the
        // exception thrown here.
        i = SqlHelper.ExecuteNonQuery("proc_T0027_STATERIGHT_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            
            return true;
        }

        public bool SyncSave(StateRightVO pStateRight)
        {
            int i = 0;
            // Unlike SaveValue, the audit dates and users come from the value object itself, so a
            // synced copy keeps the creator and change data of its source.
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0027", SqlDbType.UniqueIdentifier, pStateRight.Id),
                                                SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pStateRight.Role.Id),
                                                SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, pStateRight.State.Id),
                                                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pStateRight.CreatedDate),
                                                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pStateRight.CreatedUser),
                                                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pStateRight.ChangedDate),
                                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pStateRight.ChangedUser)
                                            };

            i = SqlHelper.ExecuteNonQuery("proc_T0027_STATERIGHT_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        public bool SyncSave(DataRow pData)
        {
            try
            {
                // The row is read with base fields and stored through the value-object overload,
                // so both steps share one error path.
                StateRightVO vo = new StateRightVO();
                this.populateVO(vo, pData, true);
                return this.SyncSave(vo);
            }
            catch (Exception ex)
            {
                // The row is added to the exception's Data under "Params" so handlers can see the
                // input; throw without an operand keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        public Dictionary<MachineStateVO, List<RoleVO>> GetStateRightsInDictionary(List<RoleVO> list, string dramerexTypeGroupName)
        {
            Dictionary<MachineStateVO, List<RoleVO>> result =
                new Dictionary<MachineStateVO, List<RoleVO>>();

            List<SqlParameter> param = new List<SqlParameter>();
            // buildIdList packs all roles into one string parameter; list must not be null.
            param.Add(SqlHelper.createSqlParameter("@ROLE_ID_LIST", SqlDbType.NVarChar, buildIdList(list.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0027_STATERIGHT_listByRoleListForDictionary", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return result;

            foreach (DataRow drLoop in ds.Tables[0].Rows)
            {
                // Each row carries both a state and a role, so the same row is read twice into
                // different objects.
                MachineStateVO stateVO = new MachineStateVO();
                TypeDO.Instance.populateVO(stateVO, drLoop);

                RoleVO roleVO = new RoleVO();
                RoleDO.Instance.PopulateVO(roleVO, drLoop);
                // The definition is created when missing so RoleDefinitionDO has an object to
                // fill; it is filled without base fields.
                if (roleVO.Definition == null)
                    roleVO.Definition = new RoleDefinitionVO();
                RoleDefinitionDO.Instance.PopulateVO(roleVO.Definition, drLoop, false);

                List<RoleVO> roleList;
                // Keys are matched through MachineStateVO's Equals and GetHashCode, so rows for
                // the same state share one list only if those methods compare by value.
                if (!result.TryGetValue(stateVO, out roleList))
                {
                    roleList = new List<RoleVO>();
                    result.Add(stateVO, roleList);
                }
                // Contains uses RoleVO's Equals, which decides whether a repeated role for the
                // same state is dropped.
                if (!roleList.Contains(roleVO))
                    roleList.Add(roleVO);
            }
            return result;
        }

        public List<StateRightVO> ListForStateGroup(Guid pId)
        {
            List<StateRightVO> tmpList = new List<StateRightVO>();
            List<SqlParameter> param = new List<SqlParameter>();
            // pId is sent as @ID_0024; apart from that filter the rows are read exactly as in
            // List.
            param.Add(SqlHelper.createSqlParameter("@ID_0024", SqlDbType.UniqueIdentifier, pId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0027_STATERIGHT_list_for_stategroup", param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
                return tmpList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateRightVO tmp = new StateRightVO();
                this.populateVO(tmp, dr, true);
                tmpList.Add(tmp);
            }
            return tmpList;
        }

        public List<StateRightVO> ListForStateGroupWithRelated(Guid pId)
        {
            List<StateRightVO> tmpList = new List<StateRightVO>();
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_0024", SqlDbType.UniqueIdentifier, pId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0027_STATERIGHT_list_for_stategroup_with_related", param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
                return tmpList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateRightVO tmp = new StateRightVO();
                this.populateVO(tmp, dr, true);
                // State and Role were created by populateVO from the row's id columns; the same
                // row is read again to fill their other fields, so those id columns must be
                // non-null.
                TypeDO.Instance.populateVO(tmp.State, dr);
                RoleDO.Instance.PopulateVO(tmp.Role, dr);
                tmpList.Add(tmp);
            }
            return tmpList;
        }
    }
}
