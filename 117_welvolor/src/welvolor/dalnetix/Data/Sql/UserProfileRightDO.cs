/*
 * Reads and writes user-profile right records through stored procedures and maps the result rows
 * onto UserProfileRightVO objects. Every call goes through SqlHelper, and all query methods except
 * ListProfilesForUser map rows with populateVO, which matches columns by name.
 * populateVOWithRelatedEntities runs populateVO first and then copies the role, profile group and
 * group names onto the objects that pass created, so the ID columns have to be read before the
 * names. The list methods return an empty list when no dataset, table or row comes back, while
 * Find and findWithRelatedEntities report a missing row as null or false. A lazily created shared
 * Instance exists alongside the public constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
namespace welvolor.dalnetix.Data.Sql
{
    public class UserProfileRightDO : BaseDO
    {
        #region Constructors

		/// <summary>
		/// Backing field for Instance; it stays null until the first read, or until a caller
		/// assigns a value through the setter.
		/// </summary>
		private static UserProfileRightDO _instance = null;
		public UserProfileRightDO()
		{
		}

		#endregion

		#region Properties

		/// <summary>Instance-ul clasei UserProfileRightDO.</summary>
		public static UserProfileRightDO Instance
		{
			get
			{
				// Created on first read; assigning null through the setter makes the next read
				// build a new object.
				if (_instance == null)
				{
					_instance = new UserProfileRightDO();
				}
				return _instance;
			}
            // Lets a caller replace the shared object that every later Instance read returns.
            set { _instance = value; }
		}

		#endregion
        
		#region Populate Methods

		/// <summary>
		/// Populeaza campurile obiectului de tip <c>UserProfileRightVO</c> cu informatiile
		/// furnizate de <c>DataRow</c>.
		/// </summary>
		/// <param name="vo"> Obiectul <c>UserProfileRightVO</c> care va fi populat. </param>
		/// <param name="dr"> Obiectul <c>DataRow</c> ce contine informatiile necesare. </param>
		/// <seealso cref="BaseValueObject" />
		/// <seealso cref="HashValueObject" />
		/// <seealso cref="DescriptiveValueObject" />
		public void populateVO(UserProfileRightVO vo, DataRow dr)
		{
			// Delegates with populateBaseVO false, so base-class properties are not read and
			// IsLoaded ends up false.
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Populeaza campurile obiectului de tip <c>UserProfileRightVO</c> cu informatiile
		/// furnizate de <c>DataRow</c>.
		/// </summary>
		/// <param name="vo"> Obiectul <c>UserProfileRightVO</c> care va fi populat. </param>
		/// <param name="dr"> Obiectul <c>DataRow</c> ce contine informatiile necesare. </param>
		/// <param name="populateBaseVO"> Variabila booleana care marcheaza daca se vor citi informatiile necesare proprietatilor mostenite din clasa de baza.</param>
		/// <seealso cref="BaseValueObject" />
		/// <seealso cref="HashValueObject" />
		/// <seealso cref="DescriptiveValueObject" />
		public void populateVO(UserProfileRightVO vo, DataRow dr, bool populateBaseVO)
		{
			// Columns are matched by name, so the same routine serves any result set that carries
			// some of these columns; names not listed in the switch are ignored.
			foreach (DataColumn dc in dr.Table.Columns)
			{
				// A NULL column is skipped entirely, leaving the property at whatever value vo
				// already held, and the base-class reader is not called for it either.
				if (dr[dc] == DBNull.Value)
				{
					continue;
				}
				if (populateBaseVO)
				{
					// The base-class reader receives each non-null column in turn, whether or not
					// the switch below also handles it.
					populateBaseValueObject(vo, dc, dr);
				}
				switch (dc.ColumnName)
				{
					case "ID_0144":
						// Direct unboxing cast: the column must already hold a Guid, otherwise an
						// InvalidCastException is thrown.
						vo.Id = (Guid)dr[dc];
						break;
					case "ID_0096_ROLE":
						// The value is turned into text and parsed, so a column that is not a
						// valid GUID string throws a FormatException; only the Guid is passed
						// here, and the name is added by populateVOWithRelatedEntities.
						vo.Role = new RoleVO(new Guid(dr[dc].ToString()));
						break;
					case "ID_0140_UPGROUP":
						vo.UPGroup = new UserProfileGroupVO(new Guid(dr[dc].ToString()));
						break;
					case "RIGHT_READ_0144":
						vo.Right_read = getBooleanValue(dr[dc]);
						break;
					case "RIGHT_WRITE_0144":
						vo.Right_write = getBooleanValue(dr[dc]);
						break;
					case "ID_0092_GROUP":
						vo.Group = new GroupVO(new Guid(dr[dc].ToString()));
						break;
					case "ACCESS_SUBORD_0144":
						vo.AccessSubOrd = getBooleanValue(dr[dc]);
						break;
					case "ACCESS_ALL_0144":
						vo.AccessAll = getBooleanValue(dr[dc]);
						break;
					case "ACCESS_ONLYMY_0144":
						vo.AccessOnlyMy = getBooleanValue(dr[dc]);
						break;
				}
			}
            // IsLoaded mirrors the flag rather than whether any column matched, so a row of all
            // NULLs read with populateBaseVO true still marks vo as loaded.
            vo.IsLoaded = populateBaseVO;
		}
		public void populateVOWithRelatedEntities(UserProfileRightVO vo, DataRow dr, bool populateBaseVO)
		{
            // Must run first: the name cases below only write onto Role, UPGroup and Group objects
            // that already exist on vo.
            populateVO(vo, dr, populateBaseVO);
			foreach (DataColumn dc in dr.Table.Columns)
			{
				if (dr[dc] == DBNull.Value)
				{
					continue;
				}
                switch (dc.ColumnName)
                {
                    case "NAME_0140":
                        // Here continue moves on to the next column; when the matching reference
                        // is still null, for example because its ID column was NULL on a fresh vo,
                        // the name is dropped.
                        if (vo.UPGroup == null) continue;
                        vo.UPGroup.Name = dr[dc].ToString();
                        break;
                    case "NAME_0096":
                        if (vo.Role == null) continue;
                        vo.Role.Name = dr[dc].ToString();
                        break;
                    case "NAME_0092":
                        if (vo.Group == null) continue;
                        vo.Group.Name = dr[dc].ToString();
                        break;
				}
			}
		}
        #endregion

        public List<UserProfileItemVO> ListProfilesForUser(UserVO pOwner, List<RoleVO> pRoles, UserVO pView, UserProfileGroupTypeVO.GroupTypeEnum groupType)
        {
            List<UserProfileItemVO> retVal = new List<UserProfileItemVO>();
            // A null role list is treated as empty, so buildIdList always receives an array.
            if (pRoles == null) pRoles = new List<RoleVO>();
            DataSet ds = default(DataSet);
            int i = 0;
            // The array size must match the number of i++ assignments below, four here.
            SqlParameter[] parms = new SqlParameter[4];
            parms[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pOwner));
            parms[i++] = SqlHelper.createSqlParameter("@ID_0090_VIEWED", SqlDbType.UniqueIdentifier, getParameterValue(pView));
            // All roles travel as one VarChar(4000) value built by buildIdList, not as separate
            // parameters.
            parms[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE_LIST", SqlDbType.VarChar, 4000, buildIdList(pRoles.ToArray()));
            // The group type is sent as its string key; this call declares 40 characters, while
            // ListForOwnerAndUserWithUPGroups declares 20 for the same parameter.
            parms[i++] = SqlHelper.createSqlParameter("@GROUPKEY", SqlDbType.NVarChar, 40, UserProfileGroupTypeVO.TranslateEnumToString(groupType));
            // The last argument, 5 * 60 = 300, is the value passed by every call in this class.
            ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_listProfilesForOwnerAndUser", parms, CommandType.StoredProcedure, 5 * 60);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileItemVO vo = new UserProfileItemVO();
                // Rows are mapped by UserProfileItemDO with base fields read, so the result holds
                // UserProfileItemVO objects, not rights.
                UserProfileItemDO.Instance.populateVO(vo, dr, true);
                retVal.Add(vo);
            }
            return retVal;
        }

        #region CRUD methods
        public UserProfileRightVO Find(UserProfileRightVO vo)
        {
            SqlParameter[] parms = new SqlParameter[1];
            // vo.Id is passed as is, while findWithRelatedEntities wraps it in getParameterValue.
            parms[0] = SqlHelper.createSqlParameter("@ID_0144", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_find", parms, CommandType.StoredProcedure, 5 * 60);

            // Only the first row of the first table is used; no row gives null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            // Fills the caller's vo in place, so the returned reference is the same object that
            // was passed in.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }
        /// <summary>
        /// Fills vo in place with the right plus its role, group and profile group names; returns
        /// false and leaves vo untouched when no row is found.
        /// </summary>
        public Boolean findWithRelatedEntities(UserProfileRightVO vo)
        {
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = SqlHelper.createSqlParameter("@ID_0144", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_find_With_related", parms, CommandType.StoredProcedure, 5 * 60);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVOWithRelatedEntities(vo, ds.Tables[0].Rows[0], true);
            return true;
        }
        public List<UserProfileRightVO> List()
        {
            List<UserProfileRightVO> retVal = new List<UserProfileRightVO>();

            // Passes null as the parameter array, so the list procedure is called with no
            // arguments.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_list", null, CommandType.StoredProcedure, 5 * 60);
            // A missing dataset, table or row gives an empty list, never null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileRightVO vo = new UserProfileRightVO();
                populateVO(vo, dr, true);
                retVal.Add(vo);
            }

            return retVal;
        }

        public List<UserProfileRightVO> ListWithRelatedEntitiesFiltered(Guid pUserGroupId)
        {
            List<UserProfileRightVO> retVal = new List<UserProfileRightVO>();

            SqlParameter[] parms = new SqlParameter[1];
            // Guid.Empty is sent as a database NULL rather than as a Guid; the conditional has
            // type Guid?, so null is a legal branch.
            parms[0] = SqlHelper.createSqlParameter("@ID_0140_UPGROUP", ParameterDirection.Input, SqlDbType.UniqueIdentifier, (pUserGroupId == Guid.Empty ? null : pUserGroupId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_list_filtered", parms, CommandType.StoredProcedure, 5 * 60);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileRightVO vo = new UserProfileRightVO();
                populateVOWithRelatedEntities(vo, dr, true);
                retVal.Add(vo);
            }

            return retVal;
        }

        /// <summary>
        /// Role, UPGroup, Group and pChangeUser are dereferenced while building parameters, so each
        /// must be non-null or a NullReferenceException is thrown before any database call.
        /// </summary>
        public bool SaveValue(UserProfileRightVO pUPRight, UserVO pChangeUser)
        {
            int i = 0;
            int result = 0;
            SqlParameter[] parms = new SqlParameter[10];

            // The id is the only parameter here declared InputOutput; all others are input only.
            parms[i++] = SqlHelper.createSqlParameter("@ID_0144", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPRight.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pUPRight.Role.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ID_0140_UPGROUP", SqlDbType.UniqueIdentifier, pUPRight.UPGroup.Id);
            parms[i++] = SqlHelper.createSqlParameter("@RIGHT_READ_0144", SqlDbType.Bit, (pUPRight.Right_read ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@RIGHT_WRITE_0144", SqlDbType.Bit, (pUPRight.Right_write ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, pUPRight.Group.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_SUBORD_0144", SqlDbType.Bit, (pUPRight.AccessSubOrd ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_ALL_0144", SqlDbType.Bit, (pUPRight.AccessAll ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_ONLYMY_0144", SqlDbType.Bit, (pUPRight.AccessOnlyMy ? 1 : 0));
            // An empty login name is sent as NULL instead of an empty string.
            parms[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            result = SqlHelper.ExecuteNonQuery("proc_T0144_UPRIGHT_save", parms, CommandType.StoredProcedure, 5 * 60);
            // Returns true whenever ExecuteNonQuery returns, whatever count it reports; a failure
            // can only reach the caller as an exception.
            return true;
        }

        /// <summary>
        /// Sends the same nine fields as SaveValue, but the add and change date and user come from
        /// pUPRight itself rather than from a separate user, and a different procedure is called.
        /// </summary>
        public bool SyncSave(UserProfileRightVO pUPRight)
        {
            int i = 0;
            int result = 0;
            // Thirteen slots: the nine right fields plus the four add and change fields.
            SqlParameter[] parms = new SqlParameter[13];

            parms[i++] = SqlHelper.createSqlParameter("@ID_0144", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPRight.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pUPRight.Role.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ID_0140_UPGROUP", SqlDbType.UniqueIdentifier, pUPRight.UPGroup.Id);
            parms[i++] = SqlHelper.createSqlParameter("@RIGHT_READ_0144", SqlDbType.Bit, (pUPRight.Right_read ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@RIGHT_WRITE_0144", SqlDbType.Bit, (pUPRight.Right_write ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, pUPRight.Group.Id);
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_SUBORD_0144", SqlDbType.Bit, (pUPRight.AccessSubOrd ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_ALL_0144", SqlDbType.Bit, (pUPRight.AccessAll ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ACCESS_ONLYMY_0144", SqlDbType.Bit, (pUPRight.AccessOnlyMy ? 1 : 0));
            parms[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pUPRight.CreatedDate);
            parms[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pUPRight.CreatedUser);
            parms[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pUPRight.ChangedDate);
            parms[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pUPRight.ChangedUser);

            result = SqlHelper.ExecuteNonQuery("proc_T0144_UPRIGHT_save_sync", parms, CommandType.StoredProcedure, 5 * 60);
            return true;
        }

        /// <summary>
        /// Builds a VO from a raw row with base-class fields read, then saves it through
        /// SyncSave(UserProfileRightVO).
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                UserProfileRightVO tVO = new UserProfileRightVO();
                populateVO(tVO, pData, true);
                return SyncSave(tVO);
            }
            catch (Exception err)
            {
                // Attaches the failing row to the exception under the key "Params" and rethrows
                // with a bare throw, which keeps the original stack trace.
                err.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }
        #endregion
        #region list stuff

        /// <summary>
        /// Like ListProfilesForUser, but maps each row to a right whose UPGroup is filled from the
        /// same row instead of holding only an id.
        /// </summary>
        public List<UserProfileRightVO> ListForOwnerAndUserWithUPGroups(UserVO pOwner, List<RoleVO> pRoles, UserVO pView,
            UserProfileGroupTypeVO.GroupTypeEnum groupType, PeriodVO period = null)
        {
            List<UserProfileRightVO> retVal = new List<UserProfileRightVO>();
            if (pRoles == null) pRoles = new List<RoleVO>();
            DataSet ds = default(DataSet);
            int i = 0;
            SqlParameter[] parms = new SqlParameter[4];
            parms[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pOwner));
            parms[i++] = SqlHelper.createSqlParameter("@ID_0090_VIEWED", SqlDbType.UniqueIdentifier, getParameterValue(pView));
            parms[i++] = SqlHelper.createSqlParameter("@ID_0096_ROLE_LIST", SqlDbType.VarChar, 4000, buildIdList(pRoles.ToArray()));
            parms[i++] = SqlHelper.createSqlParameter("@GROUPKEY", SqlDbType.NVarChar, 20, UserProfileGroupTypeVO.TranslateEnumToString(groupType));
            ds = SqlHelper.ExecuteDataset("proc_T0144_UPRIGHT_listForOwnerAndUser", parms, CommandType.StoredProcedure, 5 * 60);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return retVal;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileRightVO voItem = new UserProfileRightVO();
                populateVO(voItem, dr, true);
                // A second object is filled from the same row by UserProfileGroupDO and replaces
                // the id-only UPGroup that populateVO created.
                UserProfileGroupVO groupVO = new UserProfileGroupVO();
                UserProfileGroupDO.Instance.populateVO(groupVO, dr, true);
                voItem.UPGroup = groupVO;
                retVal.Add(voItem);
            }
            
            return retVal;
        }
        #endregion
    }
}
