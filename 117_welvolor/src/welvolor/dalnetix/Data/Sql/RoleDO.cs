/*
 * Maps role records between stored procedures and value objects, and manages the links between
 * roles and groups. Each read method runs one procedure through SqlHelper, then builds a value
 * object from each returned DataRow with one of the PopulateVO overloads. Some reads also hand the
 * same row to RoleDefinitionDO, UserDO, PersonDO or GroupDO to fill nested objects from the joined
 * columns. The write methods build a parameter list that always ends with the login name of the
 * changing user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Shared through Instance; it keeps no per-call state, so every method works only on its
    /// arguments and on what the procedures return.
    /// </summary>
    public class RoleDO : BaseDO
    {
        /// <summary>
        /// Stays null until the first read of Instance creates the single object.
        /// </summary>
        private static RoleDO _instance;
        public static RoleDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoleDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get a RoleDO.
        /// </summary>
        private RoleDO()
        {
        }
            
        /// <summary>
        /// Role rows are read without the base value-object columns.
        /// </summary>
        public void PopulateVO(RoleVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, false);
        }
        /// <summary>
        /// Group-role rows are read with the base columns, which also marks the result as loaded.
        /// </summary>
        public void PopulateVO(GroupRoleVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, true);
        }

        /// <summary>
        /// Fields whose column is absent, unknown or DBNull keep whatever value the object already
        /// had. When populateBaseVO is true, populateBaseValueObject is offered every non-null
        /// column, including the four role columns.
        /// </summary>
        public void PopulateVO(RoleVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] == DBNull.Value) continue;
                // Runs before the switch, so each column can feed both a base field and a role
                // field.
                if (populateBaseVO) this.populateBaseValueObject(vo, col, dr);
                switch (col.ColumnName)
                {
                    case "ID_0096": vo.Id = (Guid)dr[col]; break;
                    case "NAME_0096": vo.Name = dr[col].ToString(); break;
                    case "DESC_0096": vo.Description = dr[col].ToString(); break;
                    // Only the definition's id is known here; the caller must fill its other
                    // fields, as List does.
                    case "ID_0098_ROLEDEFINITION": vo.Definition = new RoleDefinitionVO((Guid)dr[col]); break;
                }
            }
        }
        /// <summary>
        /// Same column walk as the role overload, but over the group-role link columns.
        /// </summary>
        public void PopulateVO(GroupRoleVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] == DBNull.Value) continue;
                if (populateBaseVO) this.populateBaseValueObject(vo, col, dr);
                switch (col.ColumnName)
                {
                    case "ID_0097": vo.Id = (Guid)dr[col]; break;
                    case "ID_0092_GROUP": vo.Group = new GroupVO((Guid)dr[col]); break;
                    case "ID_0096_ROLE": vo.Role = new RoleVO((Guid)dr[col]); break;
                    // Depends on column order. ID_0092_GROUP must come before NAME_0092, or Group
                    // is still null and the name is dropped. If the order is reversed and Group
                    // already exists, the later ID column replaces Group with a new GroupVO, and
                    // the name is lost anyway.
                    case "NAME_0092": if (vo.Group != null) vo.Group.Name = dr[col].ToString(); break;
                }
            }
            // IsLoaded follows the flag and not whether any column matched, so a row that is all
            // DBNull still counts as loaded when the flag is true.
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Sends the id as an InputOutput parameter to the save procedure. Returns true once
        /// ExecuteNonQuery returns without throwing. Name and description are limited to 250 and
        /// 1000 characters by their parameter sizes.
        /// </summary>
        public bool Save(RoleVO role, UserVO changeUser)
        {
            List<SqlParameter> pc = new List<SqlParameter>();
            pc.Add(SqlHelper.createSqlParameter("@ID_0096", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, role.Id));
            pc.Add(SqlHelper.createSqlParameter("@NAME_0096", SqlDbType.NVarChar, 250, role.Name));
            pc.Add(SqlHelper.createSqlParameter("@DESC_0096", SqlDbType.NVarChar, 1000, role.Description));
            pc.Add(SqlHelper.createSqlParameter("@ID_0098_ROLEDEFINITION", SqlDbType.UniqueIdentifier, getParameterValue(role.Definition)));
            // A null or empty login name is sent as null. A null changeUser throws
            // NullReferenceException here, before any database call.
            pc.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));    
            SqlHelper.ExecuteNonQuery("proc_T0096_ROLE_save", pc.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }
        /// <summary>
        /// Fills vo in place from the first row only and returns false when the procedure returns
        /// no rows. Any extra rows are ignored.
        /// </summary>
        public bool find(RoleVO vo)
        {
            SqlParameter[] sqlA = new SqlParameter[1];
            sqlA[0] = SqlHelper.createSqlParameter("@ID_0096", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_find", sqlA, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Reads Tables[0] directly, unlike the list methods, which first check the DataSet and
            // table count.
            if (ds.Tables[0].Rows.Count == 0) return false;
            PopulateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }
        /// <summary>
        /// The same group-role save procedure takes the validity window. Both dates go through
        /// getParameterValue as they are.
        /// </summary>
        public void AddGroup(GroupRoleVO groupRole, UserVO changeUser)
        {
            List<SqlParameter> pc = new List<SqlParameter>();
            // The link id comes from the whole GroupRoleVO passed to getParameterValue, the same
            // way the role and group ids come from their objects.
            pc.Add(SqlHelper.createSqlParameter("@ID_0097", SqlDbType.UniqueIdentifier, getParameterValue(groupRole)));
            pc.Add(SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(groupRole.Role)));
            pc.Add(SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(groupRole.Group)));
            pc.Add(SqlHelper.createSqlParameter("@VALIDFROM_0097", SqlDbType.DateTime, getParameterValue(groupRole.ValidFrom)));
            pc.Add(SqlHelper.createSqlParameter("@VALIDTO_0097", SqlDbType.DateTime, getParameterValue(groupRole.ValidTo)));
            pc.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));            
            SqlHelper.ExecuteNonQuery("proc_T0097_GROUPROLE_save", pc.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

        }
        /// <summary>
        /// Only the link id and the change user are sent, so the role and group on groupRole are
        /// not used.
        /// </summary>
        public void RemoveGroup(GroupRoleVO groupRole, UserVO changeUser)
        {
            List<SqlParameter> pc = new List<SqlParameter>();
            pc.Add(SqlHelper.createSqlParameter("@ID_0097", SqlDbType.UniqueIdentifier, getParameterValue(groupRole)));
            pc.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0097_GROUPROLE_delete", pc.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Returns an empty list, never null, when nothing comes back.
        /// </summary>
        public List<RoleVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || 
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return new List<RoleVO>();

            List<RoleVO> reta = new List<RoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RoleVO role = new RoleVO();
                PopulateVO(role, dr);
                // Fills the definition that PopulateVO created from ID_0098_ROLEDEFINITION with
                // the definition columns of the same joined row.
                RoleDefinitionDO.Instance.PopulateVO(role.Definition, dr, false);
                reta.Add(role);
            }
            return reta;
        }
        /// <summary>
        /// Each enum is sent by its member name via ToString, within 50 characters. Roles come back
        /// with only their own columns, so Definition holds at most its id.
        /// </summary>
        public List<RoleVO> ListFiltered(
            ApplicationType pApp,
            SectionType pSec,
            ActionType pAct,
            ApplicationInstanceType pInst)
        {
            SqlParameter[] sqlA = new SqlParameter[4];
            sqlA[0] = SqlHelper.createSqlParameter("@KEY_0023_APP", SqlDbType.NVarChar, 50, pApp.ToString());
            sqlA[1] = SqlHelper.createSqlParameter("@KEY_0023_SECT", SqlDbType.NVarChar, 50, pSec.ToString());
            sqlA[2] = SqlHelper.createSqlParameter("@KEY_0023_ACT", SqlDbType.NVarChar, 50, pAct.ToString());
            sqlA[3] = SqlHelper.createSqlParameter("@KEY_0023_INST", SqlDbType.NVarChar, 50, pInst.ToString());
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_filtered", sqlA, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return new List<RoleVO>();

            List<RoleVO> reta = new List<RoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RoleVO role = new RoleVO();
                PopulateVO(role, dr);
                reta.Add(role);
            }
            return reta;
        }
        /// <summary>
        /// Sends only the user id. The key parameters of the other overload are not added, so the
        /// procedure gets no values for them.
        /// </summary>
        public List<RoleVO> ListForUser(UserVO user)
        {
            SqlParameter pa = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user));
            return ListForUser(new SqlParameter[] { pa });
        }
        /// <summary>
        /// Adds five text keys of up to 200 characters each next to the user id. The values are
        /// passed on as given, null included.
        /// </summary>
        public List<RoleVO> ListForUser(UserVO user, string ApplicationType, string SectionType, string ActionType, string ApplicationInstanceType, string AdditionalApplicationKey)
        {
            List<SqlParameter> sqlA = new List<SqlParameter>();
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user)));
            sqlA.Add(SqlHelper.createSqlParameter("@APPLICATION_KEY", SqlDbType.NVarChar, 200, ApplicationType));
            sqlA.Add(SqlHelper.createSqlParameter("@SECTION_KEY", SqlDbType.NVarChar, 200, SectionType));
            sqlA.Add(SqlHelper.createSqlParameter("@ACTION_KEY", SqlDbType.NVarChar, 200, ActionType));
            sqlA.Add(SqlHelper.createSqlParameter("@APPINSTANCE_KEY", SqlDbType.NVarChar, 200, ApplicationInstanceType));
            sqlA.Add(SqlHelper.createSqlParameter("@ADDITIONAL_APPLICATION_KEY", SqlDbType.NVarChar, 200, AdditionalApplicationKey));
            return ListForUser(sqlA.ToArray());
        }
        /// <summary>
        /// Shared by both public ListForUser overloads; returns an empty list when there are no
        /// rows.
        /// </summary>
        private List<RoleVO> ListForUser(SqlParameter[] pa)
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_for_User", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return new List<RoleVO>();

            List<RoleVO> reta = new List<RoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RoleVO role = new RoleVO();
                PopulateVO(role, dr);
                // Replaces the definition that PopulateVO may have built, so its contents come
                // only from what RoleDefinitionDO reads out of this row.
                role.Definition = new RoleDefinitionVO();
                RoleDefinitionDO.Instance.PopulateVO(role.Definition, dr, false);
                reta.Add(role);
            }
            return reta;
        }
        /// <summary>
        /// Same row handling as ListForUser, but the procedure is filtered by group id.
        /// </summary>
        public List<RoleVO> ListForGroup(GroupVO group)
        {
            SqlParameter pa = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_for_Group", new SqlParameter[]{pa}, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return new List<RoleVO>();

            List<RoleVO> reta = new List<RoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RoleVO role = new RoleVO();
                PopulateVO(role, dr);
                role.Definition = new RoleDefinitionVO();
                RoleDefinitionDO.Instance.PopulateVO(role.Definition, dr, false);
                reta.Add(role);
            }
            return reta;
        }
        /// <summary>
        /// Unlike the role lists, returns null rather than an empty list when there are no rows, so
        /// callers must check for null.
        /// </summary>
        public List<UserVO> ListUsers(RoleVO role)
        {
            SqlParameter pa = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(role));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_Users", new SqlParameter[]{pa}, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return null;
            List<UserVO> reta = new List<UserVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                UserDO.Instance.populateVO(vo, dr, false);
                // A Person is created if UserDO did not set one, so PersonDO can fill it from the
                // person columns of the same row.
                if (vo.Person == null) vo.Person = new PersonVO();
                PersonDO.Instance.populateVO(vo.Person, dr, false);
                reta.Add(vo);
            }
            return reta;
        }
        /// <summary>
        /// Returns null when no groups are linked. Each group is filled by GroupDO from the
        /// returned row.
        /// </summary>
        public List<GroupVO> ListGroups(RoleVO role)
        {
            SqlParameter pa = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(role));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_Group", new SqlParameter[] { pa }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return null;
            List<GroupVO> reta = new List<GroupVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GroupVO vo = new GroupVO();
                GroupDO.Instance.PopulateVO(vo, dr);
                reta.Add(vo);
            }
            return reta;
        }
        /// <summary>
        /// Lists every group-role link. Uses the GroupRoleVO overload, so base columns are read and
        /// IsLoaded is true. Returns null when there are no links.
        /// </summary>
        public List<GroupRoleVO> ListGroupRelations()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0097_GROUPROLE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return null;
            List<GroupRoleVO> reta = new List<GroupRoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GroupRoleVO vo = new GroupRoleVO();
                PopulateVO(vo, dr);
                reta.Add(vo);
            }
            return reta;
        }
        /// <summary>
        /// Same as the parameterless overload, but limited to the links of one role by the role's
        /// id.
        /// </summary>
        public List<GroupRoleVO> ListGroupRelations(RoleVO role)
        {
            SqlParameter pa = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(role));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_list_Group_relations", new SqlParameter[] { pa }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return null;
            List<GroupRoleVO> reta = new List<GroupRoleVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                GroupRoleVO vo = new GroupRoleVO();
                PopulateVO(vo, dr);
                reta.Add(vo);
            }
            return reta;
        }
        /// <summary>
        /// Answers by row presence alone. Any row in the first table means true, and its columns
        /// are never read. A null DataSet, no tables or no rows means false.
        /// </summary>
        public bool IsUserADataOwnerForRole(RoleDefinitionVO pRole, UserVO pUserOwner, UserVO pUserWatcher, UserVO pReferencedUser)
        {
            List<SqlParameter> sqlA = new List<SqlParameter>();
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0098_ROLEDEFINITION", SqlDbType.UniqueIdentifier, getParameterValue(pRole)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUserOwner)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_WATCHER", SqlDbType.UniqueIdentifier, getParameterValue(pUserWatcher)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_REFERENCED", SqlDbType.UniqueIdentifier, getParameterValue(pReferencedUser)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_IsUserADataOwnerForRole", sqlA.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return false;
            return true;
        }
        /// <summary>
        /// Same check, but keyed by a role instance id through a different procedure, rather than
        /// by a role definition.
        /// </summary>
        public bool IsUserADataOwnerForRole(RoleVO pRole, UserVO pUserOwner, UserVO pUserWatcher, UserVO pReferencedUser)
        {
            List<SqlParameter> sqlA = new List<SqlParameter>();
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0096", SqlDbType.UniqueIdentifier, getParameterValue(pRole)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUserOwner)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_WATCHER", SqlDbType.UniqueIdentifier, getParameterValue(pUserWatcher)));
            sqlA.Add(SqlHelper.createSqlParameter("@ID_0090_REFERENCED", SqlDbType.UniqueIdentifier, getParameterValue(pReferencedUser)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0096_ROLE_IsUserADataOwnerForRoleInstance", sqlA.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null ||
                ds.Tables.Count == 0 ||
                ds.Tables[0].Rows.Count == 0) return false;
            return true;
        }
    }
}
