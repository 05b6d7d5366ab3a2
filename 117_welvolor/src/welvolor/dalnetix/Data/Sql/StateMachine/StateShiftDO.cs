/*
 * Reads and writes state shifts, each linking a from-state to a to-state with a name, key, icon
 * name and sort order, through stored procedures run by SqlHelper. populateVO turns one DataRow
 * into a StateShiftVO and is shared by Find, List, ListForStateGroup, the DataRow SyncSave and
 * GetStateShiftsInDictionary. SaveValue records the change user's login, while SyncSave passes the
 * audit dates and users already stored in the value object. GetStateShiftsInDictionary groups
 * shifts under roles, filling each shift's target state through TypeDO and each role through
 * RoleDO and RoleDefinitionDO from the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.StateMachine;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.StateMachine
{
    /// <summary>
    /// Data object for state shifts.
    /// </summary>
    public class StateShiftDO : BaseDO
    {
        /// <summary>
        /// _instance
        /// </summary>
        private static StateShiftDO _instance = null;

        /// <summary>
        /// The constructor is private, so outside code obtains the object through Instance.
        /// </summary>
        private StateShiftDO()
        {
        }

        /// <summary>
        /// Instance
        /// </summary>
        public static StateShiftDO Instance
        {
            get
            {
                // Created on first read and reused; setting Instance to null makes the next read
                // build a new one.
                if (_instance == null)
                    _instance = new StateShiftDO();
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// populateVO
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(StateShiftVO vo, DataRow dr, bool populateBaseVO = false)
        {
            // With populateBaseVO left at its default of false, only the columns in the switch are
            // read and IsLoaded ends up false.
            foreach (DataColumn column in dr.Table.Columns)
            {
                // NULL columns are skipped, so the property keeps its prior value.
                if (dr[column] == System.DBNull.Value)
                    continue;
                if (populateBaseVO)
                    populateBaseValueObject(vo, column, dr);
                switch (column.ColumnName)
                {
                    case "ID_0025":
                        vo.Id = (Guid)dr[column];
                        break;
                    case "ID_0023_STATEFROM":
                        // From and to states get id-only objects; GetStateShiftsInDictionary later
                        // fills StateTo further through TypeDO.
                        vo.StateFrom = new MachineStateVO((Guid)dr[column]);
                        break;
                    case "ID_0023_STATETO":
                        vo.StateTo = new MachineStateVO((Guid)dr[column]);
                        break;
                    case "NAME_0025":
                        vo.Name = (string)dr[column];
                        break;
                    case "ICONNAME_0025":
                        vo.IconName = (string)dr[column];
                        break;
                    case "KEY_0025":
                        vo.Key = (string)dr[column];
                        break;
                    case "SORDER_0025":
                        // Unboxing requires the column to come back as an int; any other numeric
                        // type raises InvalidCastException.
                        vo.Sorder = (int)dr[column];
                        break;
                    case "SHIFT_ACTION_KEY_0025":
                        vo.ShiftActionKey = (string)dr[column];
                        break;
                    case "PRECONDITION_KEY_0025":
                        vo.PreConditionKey = (string)dr[column];
                        break;
                    case "SECTION_KEY":
                        try
                        {
                            // The column text is parsed as a SectionType member name. Any failure,
                            // such as a name SectionType does not define, falls back to
                            // SectionType.All instead of aborting the row; for example "All" gives
                            // SectionType.All. A numeric string parses even when it matches no
                            // defined member.
                            vo.SectionType =  (SectionType) Enum.Parse(typeof(SectionType), dr[column].ToString());
                        }
                        catch{
                           vo.SectionType = SectionType.All;
                        }
                        break;
                    default: break;
                }
            }
            // IsLoaded follows the flag, so only rows read with base fields count as loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        ///  Finds the state shift with the id of the given value object.
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public StateShiftVO Find(StateShiftVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0025", SqlDbType.UniqueIdentifier, vo.Id),
                                            };

            // Only vo.Id is sent; on a hit vo itself is filled from the first row and returned,
            // and on no rows null is returned.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0025_STATESHIFT_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
                return null;
            this.populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }
        /// <summary>
        ///  Lists all state shifts. 
        /// </summary>
        /// <returns></returns>
        public List<StateShiftVO> List()
        {
            List<StateShiftVO> tmpList = new List<StateShiftVO>();
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0025_STATESHIFT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // With no rows the empty list is returned, never null.
            if (ds.Tables[0].Rows.Count == 0)
                return tmpList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateShiftVO tmp = new StateShiftVO();
                // Each row is read with base fields, so every entry has IsLoaded true.
                this.populateVO(tmp, dr, true);
                tmpList.Add(tmp);
            }
            return tmpList;
        }
        /// <summary>
        /// Inserts or updates the state shift.
        /// </summary>
        /// <param name="pStateShift"></param>
        /// <returns></returns>
        public bool SaveValue(StateShiftVO pStateShift, UserVO pChangeUser)
        {
            int i = 0;
            // Every property of the shift is sent; name and icon name are declared with 400
            // characters and the key with 50.
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0025", SqlDbType.UniqueIdentifier, pStateShift.Id),
                                                SqlHelper.createSqlParameter("@ID_0023_STATEFROM", SqlDbType.UniqueIdentifier, pStateShift.StateFrom),
                                                SqlHelper.createSqlParameter("@ID_0023_STATETO", SqlDbType.UniqueIdentifier, pStateShift.StateTo),
                                                SqlHelper.createSqlParameter("@NAME_0025", SqlDbType.NVarChar, 400, pStateShift.Name),
                                                SqlHelper.createSqlParameter("@KEY_0025", SqlDbType.NVarChar, 50, pStateShift.Key),
                                                SqlHelper.createSqlParameter("@ICONNAME_0025", SqlDbType.NVarChar, 400, pStateShift.IconName),
                                                SqlHelper.createSqlParameter("@SORDER_0025", SqlDbType.Int, pStateShift.Sorder),
                                                SqlHelper.createSqlParameter("@SHIFT_ACTION_KEY_0025", SqlDbType.NVarChar, pStateShift.ShiftActionKey),
                                                SqlHelper.createSqlParameter("@PRECONDITION_KEY_0025", SqlDbType.NVarChar, pStateShift.PreConditionKey),
                                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName))
                                            };

            // True is returned whenever this call completes; failures surface only as the
            // exception.
            i = SqlHelper.ExecuteNonQuery("proc_T0025_STATESHIFT_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            
            return true;
        }

        public bool SyncSave(StateShiftVO pStateShift)
        {
            int i = 0;
            // Unlike SaveValue, the audit dates and users come from the value object, so a synced
            // copy keeps its source's audit data.
            SqlParameter[] parameters = new SqlParameter[] 
                                            {
                                                SqlHelper.createSqlParameter("@ID_0025", SqlDbType.UniqueIdentifier, pStateShift.Id),
                                                SqlHelper.createSqlParameter("@ID_0023_STATEFROM", SqlDbType.UniqueIdentifier, pStateShift.StateFrom),
                                                SqlHelper.createSqlParameter("@ID_0023_STATETO", SqlDbType.UniqueIdentifier, pStateShift.StateTo),
                                                SqlHelper.createSqlParameter("@NAME_0025", SqlDbType.NVarChar, 400, pStateShift.Name),
                                                SqlHelper.createSqlParameter("@KEY_0025", SqlDbType.NVarChar, 50, pStateShift.Key),
                                                SqlHelper.createSqlParameter("@ICONNAME_0025", SqlDbType.NVarChar, 400, pStateShift.IconName),
                                                SqlHelper.createSqlParameter("@SORDER_0025", SqlDbType.Int, pStateShift.Sorder),
                                                SqlHelper.createSqlParameter("@SHIFT_ACTION_KEY_0025", SqlDbType.NVarChar, pStateShift.ShiftActionKey),
                                                SqlHelper.createSqlParameter("@PRECONDITION_KEY_0025", SqlDbType.NVarChar, pStateShift.PreConditionKey),
                                                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pStateShift.CreatedDate),
                                                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pStateShift.CreatedUser),
                                                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pStateShift.ChangedDate),
                                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pStateShift.ChangedUser)
                                            };


            i = SqlHelper.ExecuteNonQuery("proc_T0025_STATESHIFT_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        public bool SyncSave(DataRow pData)
        {
            try
            {
                StateShiftVO vo = new StateShiftVO();
                // The row is read with base fields, so the object carries whatever the base method
                // maps before it is saved.
                this.populateVO(vo, pData, true);
                return this.SyncSave(vo);
            }
            catch (Exception ex)
            {
                // The row is attached under "Params" for handlers, and throw without an operand
                // keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        public Dictionary<RoleVO, List<StateShiftVO>> GetStateShiftsInDictionary(List<RoleVO> roles)
        {
            Dictionary<RoleVO, List<StateShiftVO>> result =
                new Dictionary<RoleVO, List<StateShiftVO>>();

            List<SqlParameter> param = new List<SqlParameter>();
            // buildIdList packs all roles into one string parameter; roles must not be null.
            param.Add(SqlHelper.createSqlParameter("@ROLE_ID_LIST", SqlDbType.NVarChar, buildIdList(roles.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0025_STATESHIFT_listByRoleListForDictionary", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return result;
            
            foreach (DataRow drLoop in ds.Tables[0].Rows)
            {
                StateShiftVO stateShiftVO = new StateShiftVO();
                // The shift is read without base fields, so IsLoaded stays false here.
                this.populateVO(stateShiftVO, drLoop);
                // StateTo exists only because populateVO built it from the to-state id column, so
                // that column must be non-null before TypeDO fills the rest from the same row.
                TypeDO.Instance.populateVO(stateShiftVO.StateTo, drLoop);

                RoleVO roleVO = new RoleVO();
                RoleDO.Instance.PopulateVO(roleVO, drLoop);
                // The definition is created when missing so RoleDefinitionDO has an object to
                // fill; it is filled without base fields.
                if (roleVO.Definition == null)
                    roleVO.Definition = new RoleDefinitionVO();
                RoleDefinitionDO.Instance.PopulateVO(roleVO.Definition, drLoop, false);

                List<StateShiftVO> list;
                // Roles are matched as keys through RoleVO's Equals and GetHashCode, so rows for
                // the same role share one list only if those compare by value.
                if (!result.TryGetValue(roleVO, out list))
                {
                    list = new List<StateShiftVO>();
                    result.Add(roleVO, list);
                }
                // Contains uses StateShiftVO's Equals, which decides whether a repeated shift for
                // the same role is dropped.
                if (!list.Contains(stateShiftVO))
                    list.Add(stateShiftVO);
            }
            return result;
        }


        public List<StateShiftVO> ListForStateGroup(Guid pId)
        {
            List<StateShiftVO> tmpList = new List<StateShiftVO>();
            List<SqlParameter> param = new List<SqlParameter>();
            // pId is sent as @ID_0024; unlike the related variant in the state-right code, states
            // here stay id-only.
            param.Add(SqlHelper.createSqlParameter("@ID_0024", SqlDbType.UniqueIdentifier, pId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0025_STATESHIFT_list_for_stategroup", param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
                return tmpList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateShiftVO tmp = new StateShiftVO();
                // Each row is read with base fields, so every entry comes back with IsLoaded true.
                this.populateVO(tmp, dr, true);
                tmpList.Add(tmp);
            }
            return tmpList;
        }
    }
}
