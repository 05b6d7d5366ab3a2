/*
 * Reads and writes group records and two kinds of group membership: direct user-to-group links and
 * org-unit/person-type-to-group links. Every query runs a stored procedure through SqlHelper and
 * turns each returned DataRow into a value object with one of the PopulateVO overloads, which
 * match column names to properties and skip DBNull cells. Write methods send only identifiers plus
 * the login name of the changing user, and return nothing. Two listing methods also pass the same
 * row to UserDO, PersonDO, OrgUnitDO or TypeDO, so related objects come back filled rather than as
 * bare identifiers.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// A single shared instance is reached through Instance; the private constructor keeps other
    /// code from creating more.
    /// </summary>
    public class GroupDO : BaseDO
    {
        #region Singleton implementation
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static GroupDO _instance = null;
        /// <summary>
        /// Creates the object on first access and returns that same object on every later access.
        /// </summary>
        public static GroupDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GroupDO();
                }

                return _instance;
            }
        }

        private GroupDO()
        { }
        #endregion

        #region Public methods
        /// <summary>
        /// The short overloads pass false, so base fields are not copied and IsLoaded ends up
        /// false.
        /// </summary>
        public void PopulateVO(GroupVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, false);
        }

        public void PopulateVO(UserGroupRelationVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, false);
        }

        public void PopulateVO(OrgUnitPersonTypeGroupRelationVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table, so a row may carry extra joined columns; any name
        /// that matches no case falls to default and is ignored.
        /// </summary>
        public void PopulateVO(GroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // A DBNull cell leaves the property at whatever value the object already had, so a
                // partly null row does not overwrite earlier data.
                if (dr[column] == DBNull.Value) continue;
                // Each non-null column is offered to the base-field copy before the group-specific
                // switch runs.
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, column, dr);
                }

                // The C# string switch matches exact, case-sensitive names, so it must match the
                // column names that the procedure returns.
                switch (column.ColumnName)
                {
                    case "ID_0092":
                        vo.Id = (Guid)dr[column];
                        break;
                    case "NAME_0092":
                        vo.Name = dr[column].ToString();
                        break;
                    case "CLIENT_CAN_SEE_0092":
                        vo.ClientCanSee = (bool)dr[column];
                        break;
                    default:
                        break;
                }
            }

            // IsLoaded reports whether base fields were copied, not whether any column matched; a
            // row with no usable columns still sets it true when populateBaseVO is true.
            vo.IsLoaded = populateBaseVO;
        }

        public void PopulateVO(UserGroupRelationVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] == DBNull.Value) continue;
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, column, dr);
                }

                switch (column.ColumnName)
                {
                    case "ID_0093":
                        vo.Id = (Guid)dr[column];
                        break;
                    // Foreign keys become stub objects that hold only the identifier;
                    // ListUserRelations(GroupVO) fills the user afterwards from the same row.
                    case "ID_0090_USER": 
                        vo.User = new UserVO((Guid)dr[column]);
                        break;
                    case "ID_0092_GROUP":
                        vo.Group = new GroupVO((Guid)dr[column]);
                        break;
                    default:
                        break;
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// A relation row can yield person-type, group and org-unit stubs, each only when its
        /// column is not null.
        /// </summary>
        public void PopulateVO(OrgUnitPersonTypeGroupRelationVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] == DBNull.Value) continue;
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, column, dr);
                }

                switch (column.ColumnName)
                {
                    case "ID_0095":
                        vo.Id = (Guid)dr[column];
                        break;
                    case "ID_0023_PERSONTYPE":
                        vo.PersonType = new PersonTypeVO((Guid)dr[column]);
                        break;
                    case "ID_0092_GROUP":
                        vo.Group = new GroupVO((Guid)dr[column]);
                        break;
                    case "ID_0100_ORGUNIT":
                        vo.OrgUnit = new OrgUnitVO((Guid)dr[column]);
                        break;
                    default:
                        break;
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks the group up by vo.Id and fills that same object in place; the caller's object is
        /// the result.
        /// </summary>
        public bool find(GroupVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0092", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // No row means not found: the object is left untouched and false is returned.
            if (ds.Tables[0].Rows.Count == 0) return false;

            // Only the first row is used, and the short overload is called, so IsLoaded is false
            // even on success.
            PopulateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Links a user to a group by passing both identifiers and the acting login to the save
        /// procedure.
        /// </summary>
        public void AddUser(UserVO user, GroupVO group, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group)));
            // A null or empty login name is sent as null; for example, "" becomes null. changeUser
            // itself must not be null, because LoginName is read from it.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0093_USERGROUP_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Mirrors AddUser but calls the delete procedure with the same three parameters.
        /// </summary>
        public void RemoveUser(UserVO user, GroupVO group, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0093_USERGROUP_delete", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// The relation is keyed by the triple of org unit, person type and group, so all three
        /// identifiers are sent together.
        /// </summary>
        public void AddOrgUnitAndPersonType(OrgUnitVO orgUnit, PersonTypeVO personType, GroupVO group, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(orgUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, getParameterValue(personType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0095_ORGUNIT_TYPE_GROUP_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Deletes the relation that matches the same triple AddOrgUnitAndPersonType saves.
        /// </summary>
        public void RemoveOrgUnitAndPersonType(OrgUnitVO orgUnit, PersonTypeVO personType, GroupVO group, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(orgUnit)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, getParameterValue(personType)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, string.IsNullOrEmpty(changeUser.LoginName) ? null : changeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0095_ORGUNIT_TYPE_GROUP_delete", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns null, not an empty list, when the procedure yields no data set, no table or no
        /// rows, so callers must check for null.
        /// </summary>
        public List<GroupVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<GroupVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new GroupVO();
                PopulateVO(item, dr);
                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same null-on-empty rule as List, with the groups filtered by the given
        /// user's identifier.
        /// </summary>
        public List<GroupVO> ListForUser(UserVO user)
        {
            SqlParameter parameter = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_list_for_User", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<GroupVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new GroupVO();
                PopulateVO(item, dr);
                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Each returned relation holds its user and group only as identifier stubs.
        /// </summary>
        public List<UserGroupRelationVO> ListUserRelations()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0093_USERGROUP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<UserGroupRelationVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new UserGroupRelationVO();
                PopulateVO(item, dr);
                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Unlike the parameterless overload, this also fills each linked user, and that user's
        /// person, from the same row.
        /// </summary>
        public List<UserGroupRelationVO> ListUserRelations(GroupVO group)
        {
            SqlParameter parameter = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_list_User_relations", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<UserGroupRelationVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new UserGroupRelationVO();
                PopulateVO(item, dr);
                // Relies on item.User having been created from the ID_0090_USER column; the row's
                // user columns then fill it without copying base fields.
                UserDO.Instance.populateVO(item.User, dr, false);
                // The person columns of the same row fill item.User.Person, which must exist once
                // the user has been populated.
                PersonDO.Instance.populateVO(item.User.Person, dr, false);

                retVal.Add(item);
            }

            return retVal;
        }

        public List<OrgUnitPersonTypeGroupRelationVO> ListOrgUnitPersonTypeRelations()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0095_ORGUNIT_TYPE_GROUP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<OrgUnitPersonTypeGroupRelationVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new OrgUnitPersonTypeGroupRelationVO();
                PopulateVO(item, dr);
                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Fills each linked org unit and person type from the joined columns of the row, beyond
        /// the bare stubs.
        /// </summary>
        public List<OrgUnitPersonTypeGroupRelationVO> ListOrgUnitPersonTypeRelations(GroupVO group)
        {
            SqlParameter parameter = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(group));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_list_OrgUnitPersonType_relations", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var retVal = new List<OrgUnitPersonTypeGroupRelationVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var item = new OrgUnitPersonTypeGroupRelationVO();
                PopulateVO(item, dr);
                // The null checks skip enrichment when the row had no org-unit or person-type
                // identifier, so no stub was created.
                if (item.OrgUnit != null) OrgUnitDO.Instance.populateVO(item.OrgUnit, dr);
                if (item.PersonType != null) TypeDO.Instance.populateVO(item.PersonType, dr);

                retVal.Add(item);
            }

            return retVal;
        }

        /// <summary>
        /// Takes a raw Guid rather than a GroupVO and, unlike the other lists, returns an empty
        /// list instead of null when nothing comes back.
        /// </summary>
        public List<string> ListEmailsInGroup(System.Guid groupid)
        {
            SqlParameter parameter = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, groupid);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0092_GROUP_list_Users", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return new List<string>();

            List<string> resultList = new List<string>();
            // If the result has no EMAIL_0090 column, the list stays empty instead of throwing.
            if (ds.Tables[0].Columns.Contains("EMAIL_0090"))
            {
                String semail;
                foreach(DataRow row in ds.Tables[0].Rows)
                {
                    semail = row["EMAIL_0090"].ToString();
                    // ToString turns DBNull into an empty string, so null and empty addresses are
                    // both dropped; duplicates are kept.
                    if (!String.IsNullOrEmpty(semail))
                    {
                        resultList.Add(semail);
                    }
                }
            }
            return resultList;
        }
        #endregion
    }
}
