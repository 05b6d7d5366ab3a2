/*
 * Converts rows returned by stored procedures into UserProfileItemVO objects, and writes those
 * objects back through other stored procedures. Find, List, ListByDates and ListForGroup each run
 * a procedure and pass every returned row to populateVO. SaveValue and SyncSave go the other way,
 * building one SqlParameter per column from the object's properties. A lazily created shared
 * Instance backs the static ListByType, which resolves a group type, picks the groups of that type
 * and concatenates the items of each. Because populateVO is the only place that maps column names
 * to properties, a new column needs a case there and a parameter in each save method.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Data-access class for user profile items; every database call in it goes through SqlHelper
    /// with a stored procedure name and the same value 300 as the final argument.
    /// </summary>
    public class UserProfileItemDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance or an
        /// explicit assignment.
        /// </summary>
        private static UserProfileItemDO _instance;

        /// <summary>
        /// Public, so callers can create their own instances alongside the shared one.
        /// </summary>
        public UserProfileItemDO()
        {
        }

        /// <summary>
        /// Shared instance used by ListByType. The getter creates it on first use, and the setter
        /// allows it to be replaced; after assigning null, the next read creates a fresh one.
        /// </summary>
        public static UserProfileItemDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new UserProfileItemDO();

                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// Fills only the item's own columns. IsLoaded ends up false because populateBaseVO is
        /// passed as false.
        /// </summary>
        public void populateVO(UserProfileItemVO vo,
                               DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table rather than a fixed list, so column order does not
        /// matter and columns with names not handled by the switch are ignored. Properties whose
        /// column is absent or null are not touched.
        /// </summary>
        public void populateVO(UserProfileItemVO vo,
                               DataRow dr,
                               Boolean populateBaseVO)
        {
            foreach (DataColumn dtCol in dr.Table.Columns)
            {
                // A null column leaves the property with whatever value the object already had.
                // For example, a row with ID_0141 and NAME_0141 set but DESCR_0141 null sets Id
                // and Name and keeps the previous Description.
                if (dr[dtCol] != DBNull.Value)
                {
                    // Runs for every non-null column before the switch, so the base handler also
                    // sees columns that the switch maps.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dtCol, dr);

                    switch (dtCol.ColumnName)
                    {
                        case "ID_0141":
                            // Direct cast, so this column must arrive as a Guid; a string value
                            // would throw InvalidCastException.
                            vo.Id = (Guid)dr[dtCol];
                            break;
                        case "NAME_0141":
                            vo.Name = dr[dtCol].ToString();
                            break;
                        case "ID_0140_UPGROUP":
                            // Going through ToString and new Guid accepts either a Guid column or
                            // a string in GUID format. The new group object carries only the Id.
                            vo.UPGroup = new UserProfileGroupVO(new Guid(dr[dtCol].ToString()));
                            break;
                        case "DESCR_0141":
                            vo.Description = dr[dtCol].ToString();
                            break;
                        case "ID_0023_TYPE":
                            // Only the Id is set here; the type's remaining fields are filled by
                            // TypeDO after the loop.
                            vo.Type = new UserProfileItemTypeVO(new Guid(dr[dtCol].ToString()));
                            break;
                        case "LISTVALUES_0141":
                            vo.ListValues = dr[dtCol].ToString();
                            break;
                        case "DEFAULTVALUE_0141":
                            vo.DefaultValue = dr[dtCol].ToString();
                            break;
                        case "ENCRYPTED_0141":
                            // getBooleanValue is inherited from BaseDO and converts the raw column
                            // value.
                            vo.Encrypted = getBooleanValue(dr[dtCol]);
                            break;
                        case "LOGHISTORY_0141":
                            vo.LogHistory = getBooleanValue(dr[dtCol]);
                            break;
                        case "SORDER_0141":
                            // Round-trips through text, so any value whose string form int.Parse
                            // accepts works, such as "3" giving 3. A value like "3.5" throws
                            // FormatException.
                            vo.Sorder = int.Parse(dr[dtCol].ToString());
                            break;
                        case "ID_0141_PREDECESSOR":
                            // Only the predecessor's Id is filled, not a full load of that item.
                            vo.Predacessor = new UserProfileItemVO(new Guid(dr[dtCol].ToString()));
                            break;
                        case "SHOWINDETAIL_0141":
                            vo.ShowInDetail = getBooleanValue(dr[dtCol]);
                            break;
                        case "VALIDFROM_0141":
                            // Both ToString and DateTime.Parse use the current culture, so a
                            // DateTime column converts back to the same value on the same thread
                            // culture.
                            vo.ValidFrom = DateTime.Parse(dr[dtCol].ToString());
                            break;
                        case "VALIDTO_0141":
                            vo.ValidTo = DateTime.Parse(dr[dtCol].ToString());
                            break;
                        case "KEY_0141":
                            vo.Key = dr[dtCol].ToString();
                            break;
                        case "SHOWNOTE_0141":
                            vo.ShowNote = getBooleanValue(dr[dtCol]);
                            break;
                        case "IS_DYNAMIC_0141":
                            vo.IsDynamic = getBooleanValue(dr[dtCol]);
                            break;
                        case "DYNAMICSQL_0141":
                            vo.DynamicSQL = dr[dtCol].ToString();
                            break;
                        case "DEPENDSONPROFILES_0141":
                            vo.DependentUserProfiles = dr[dtCol].ToString();
                            break;
                        case "DEPENDSONDFPROFILES_0141":
                            vo.DependentProfiles = dr[dtCol].ToString();
                            break;
                        case "DEPENDSONMODULES_0141":
                            vo.DependentModules = dr[dtCol].ToString();
                            break;
                        case "ID_0141_PARENT":
                            // Unlike UPGroup and Type, this and FormulaTarget use a direct cast
                            // and therefore require a Guid-typed column.
                            vo.Parent = new UserProfileItemVO((Guid)dr[dtCol]);
                            break;
                        case "ID_0141_FORMULA_TARGET":
                            vo.FormulaTarget = new UserProfileItemVO((Guid)dr[dtCol]);
                            break;
                        case "FORMULA_0141":
                            vo.Formula = dr[dtCol].ToString();
                            break;
                    }
                }
            }
            // IsLoaded mirrors the flag, not whether any columns were found. Even a row whose
            // columns were all null yields IsLoaded true when called with true.
            vo.IsLoaded = populateBaseVO;
            // Runs regardless of populateBaseVO and reuses the same row for the type's fields. It
            // receives whatever vo.Type holds at this point, which is set in this call only if
            // ID_0023_TYPE was non-null.
            TypeDO.Instance.populateVO(vo.Type, dr);
        }

        /// <summary>
        /// Looks up one item by vo.Id. Returns null when nothing matches; otherwise it fills the
        /// passed object and returns that same reference.
        /// </summary>
        public UserProfileItemVO Find(UserProfileItemVO vo)
        {
            SqlParameter[] sqlParms = new SqlParameter[1];
            // Only vo.Id is read from the argument; other properties are overwritten only where
            // the returned row has non-null columns.
            sqlParms[0] = SqlHelper.createSqlParameter("@ID_0141",
                                                       SqlDbType.UniqueIdentifier,
                                                       vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0141_UPITEM_find",
                                                  sqlParms,
                                                  CommandType.StoredProcedure,
                                                  300);
            // An empty first table means no match. When several rows come back, only the first is
            // used.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            // Passes true, so base fields are filled and IsLoaded becomes true.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Returns every item the list procedure yields, each as a new fully populated object, in
        /// the order of the rows.
        /// </summary>
        public List<UserProfileItemVO> List()
        {
            List<UserProfileItemVO> list = new List<UserProfileItemVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0141_UPITEM_list",
                                                  null,
                                                  CommandType.StoredProcedure,
                                                  300);
            // Returning early gives the same empty list the loop would leave.
            if (ds.Tables[0].Rows.Count == 0)
                return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileItemVO vo = new UserProfileItemVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Lists items for a date range. DateTime.MinValue and DateTime.MaxValue stand for an open
        /// start and an open end respectively.
        /// </summary>
        public List<UserProfileItemVO> ListByDates(DateTime pDateFrom,
                                                   DateTime pDateTo)
        {
            List<UserProfileItemVO> list = new List<UserProfileItemVO>();
            SqlParameter[] sqlParms = new SqlParameter[2];
            // MinValue is sent as null rather than as a date. For example, passing MinValue and a
            // real end date sends only @DATE_TO as a value.
            sqlParms[0] = SqlHelper.createSqlParameter("@DATE_FROM",
                                                       SqlDbType.DateTime,
                                                       pDateFrom == DateTime.MinValue ? null : pDateFrom);
            // Likewise MaxValue becomes null, so passing MinValue and MaxValue sends two nulls.
            sqlParms[1] = SqlHelper.createSqlParameter("@DATE_TO",
                                                       SqlDbType.DateTime,
                                                       pDateTo == DateTime.MaxValue ? null : pDateTo);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0141_UPITEM_list_by_dates",
                                                  sqlParms,
                                                  CommandType.StoredProcedure,
                                                  300);
            if (ds.Tables[0].Rows.Count == 0)
                return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileItemVO vo = new UserProfileItemVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Lists the items of one group. A group id of Guid.Empty is sent as null, which leaves the
        /// choice of rows to the procedure.
        /// </summary>
        public List<UserProfileItemVO> ListForGroup(Guid pGroupId,
                                                    Boolean pIncludeInvalidDate)
        {
            List<UserProfileItemVO> list = new List<UserProfileItemVO>();
            SqlParameter[] sqlParms = new SqlParameter[2];
            sqlParms[0] = SqlHelper.createSqlParameter("@ID_0140_UPGROUP",
                                                       SqlDbType.UniqueIdentifier,
                                                       pGroupId == Guid.Empty ? null : pGroupId);
            // The boolean goes unchanged into @LIST_VALID as a bit. ListByType always passes true
            // here.
            sqlParms[1] = SqlHelper.createSqlParameter("@LIST_VALID",
                                                       SqlDbType.Bit,
                                                       pIncludeInvalidDate);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0141_UPITEM_list_for_group",
                                                  sqlParms,
                                                  CommandType.StoredProcedure,
                                                  300);
            if (ds.Tables[0].Rows.Count == 0)
                return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileItemVO vo = new UserProfileItemVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        public Boolean SaveValue(UserProfileItemVO pUPItem,
                                 UserVO pChangeUser)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The only parameter created with an explicit direction, InputOutput, carrying the
            // current Id in.
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141",
                                                       System.Data.ParameterDirection.InputOutput,
                                                       System.Data.SqlDbType.UniqueIdentifier,
                                                       pUPItem.Id));
            paramList.Add(SqlHelper.createSqlParameter("@NAME_0141",
                                                       SqlDbType.NVarChar,
                                                       50,
                                                       pUPItem.Name));
            // UPGroup is dereferenced without a null check, so it must be set before saving; Type
            // and Parent below have the same requirement.
            paramList.Add(SqlHelper.createSqlParameter("@ID_0140_UPGROUP",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.UPGroup.Id));
            paramList.Add(SqlHelper.createSqlParameter("@DESCR_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.Description));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0023_TYPE",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Type.Id));
            paramList.Add(SqlHelper.createSqlParameter("@LISTVALUES_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.ListValues));
            paramList.Add(SqlHelper.createSqlParameter("@DEFAULTVALUES_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.DefaultValue));
            // Encrypted, LogHistory and ShowInDetail are sent as 1 or 0, while ShowNote and
            // IsDynamic further down are passed as booleans.
            paramList.Add(SqlHelper.createSqlParameter("@ENCRYPTED_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.Encrypted ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@LOGHISTORY_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.LogHistory ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@SORDER_0141",
                                                       SqlDbType.Int,
                                                       pUPItem.Sorder));
            // The null-conditional sends null when the item has no predecessor, so unlike UPGroup
            // this property may be null.
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141_PREDECESSOR",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Predacessor?.Id));
            paramList.Add(SqlHelper.createSqlParameter("@SHOWINDETAIL_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.ShowInDetail ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@VALIDFROM_0141",
                                                       SqlDbType.DateTime,
                                                       pUPItem.ValidFrom));
            paramList.Add(SqlHelper.createSqlParameter("@VALIDTO_0141",
                                                       SqlDbType.DateTime,
                                                       pUPItem.ValidTo));
            // An empty login name is sent as null. Calling Equals on LoginName requires it to be
            // non-null.
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                       System.Data.SqlDbType.NVarChar,
                                                       50,
                                                       pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            // Name is limited to 50, Key to 64, and Description, ListValues and DefaultValue to
            // 4000 characters as declared parameter sizes.
            paramList.Add(SqlHelper.createSqlParameter("@KEY_0141",
                                                       SqlDbType.NVarChar,
                                                       64,
                                                       pUPItem.Key));
            paramList.Add(SqlHelper.createSqlParameter("@SHOWNOTE_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.ShowNote));
            paramList.Add(SqlHelper.createSqlParameter("@IS_DYNAMIC_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.IsDynamic));
            // This overload gets no size argument, unlike the other NVarChar parameters; the same
            // holds for the three dependency lists.
            paramList.Add(SqlHelper.createSqlParameter("@DYNAMICSQL_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DynamicSQL));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONPROFILES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentUserProfiles));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONDFPROFILES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentProfiles));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONMODULES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentModules));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141_PARENT",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Parent.Id));
            // Formula and FormulaTarget are read by populateVO but have no parameter here, so this
            // save never sends them.
            SqlHelper.ExecuteNonQuery("proc_T0141_UPITEM_save",
                                      paramList.ToArray(),
                                      System.Data.CommandType.StoredProcedure,
                                      300);
            // No result is read from the procedure, so the return value is always true when
            // execution completes.
            return true;
        }

        /// <summary>
        /// Same parameter set as SaveValue, but the audit fields come from the item itself: created
        /// and changed date and user instead of a separate change user. It calls the sync variant
        /// of the save procedure.
        /// </summary>
        public Boolean SyncSave(UserProfileItemVO pUPItem)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141",
                                                       System.Data.ParameterDirection.InputOutput,
                                                       System.Data.SqlDbType.UniqueIdentifier,
                                                       pUPItem.Id));
            paramList.Add(SqlHelper.createSqlParameter("@NAME_0141",
                                                       SqlDbType.NVarChar,
                                                       50,
                                                       pUPItem.Name));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0140_UPGROUP",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.UPGroup.Id));
            paramList.Add(SqlHelper.createSqlParameter("@DESCR_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.Description));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0023_TYPE",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Type.Id));
            paramList.Add(SqlHelper.createSqlParameter("@LISTVALUES_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.ListValues));
            paramList.Add(SqlHelper.createSqlParameter("@DEFAULTVALUES_0141",
                                                       SqlDbType.NVarChar,
                                                       4000,
                                                       pUPItem.DefaultValue));
            paramList.Add(SqlHelper.createSqlParameter("@ENCRYPTED_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.Encrypted ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@LOGHISTORY_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.LogHistory ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@SORDER_0141",
                                                       SqlDbType.Int,
                                                       pUPItem.Sorder));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141_PREDECESSOR",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Predacessor?.Id));
            paramList.Add(SqlHelper.createSqlParameter("@SHOWINDETAIL_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.ShowInDetail ? 1 : 0));
            paramList.Add(SqlHelper.createSqlParameter("@VALIDFROM_0141",
                                                       SqlDbType.DateTime,
                                                       pUPItem.ValidFrom));
            paramList.Add(SqlHelper.createSqlParameter("@VALIDTO_0141",
                                                       SqlDbType.DateTime,
                                                       pUPItem.ValidTo));
            // These four audit values are taken as they stand on the object, so a row loaded
            // through populateVO with populateBaseVO true passes along whatever the base
            // population set.
            paramList.Add(SqlHelper.createSqlParameter("@ADDDATE_0001",
                                                       SqlDbType.DateTime,
                                                       pUPItem.CreatedDate));
            paramList.Add(SqlHelper.createSqlParameter("@ADDUSER_0001",
                                                       SqlDbType.NVarChar,
                                                       50,
                                                       pUPItem.CreatedUser));
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001",
                                                       SqlDbType.DateTime,
                                                       pUPItem.ChangedDate));
            // Unlike SaveValue, an empty ChangedUser is sent as is rather than converted to null.
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001",
                                                       SqlDbType.NVarChar,
                                                       50,
                                                       pUPItem.ChangedUser));
            paramList.Add(SqlHelper.createSqlParameter("@KEY_0141",
                                                       SqlDbType.NVarChar,
                                                       64,
                                                       pUPItem.Key));
            paramList.Add(SqlHelper.createSqlParameter("@SHOWNOTE_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.ShowNote));
            paramList.Add(SqlHelper.createSqlParameter("@IS_DYNAMIC_0141",
                                                       SqlDbType.Bit,
                                                       pUPItem.IsDynamic));
            paramList.Add(SqlHelper.createSqlParameter("@DYNAMICSQL_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DynamicSQL));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONPROFILES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentUserProfiles));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONDFPROFILES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentProfiles));
            paramList.Add(SqlHelper.createSqlParameter("@DEPENDSONMODULES_0141",
                                                       SqlDbType.NVarChar,
                                                       pUPItem.DependentModules));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0141_PARENT",
                                                       SqlDbType.UniqueIdentifier,
                                                       pUPItem.Parent.Id));
            // Formula and FormulaTarget are not sent here either.
            SqlHelper.ExecuteNonQuery("proc_T0141_UPITEM_save_sync",
                                      paramList.ToArray(),
                                      System.Data.CommandType.StoredProcedure,
                                      300);
            return true;
        }

        /// <summary>
        /// Builds an item from a raw row and saves it through the object overload.
        /// </summary>
        public Boolean SyncSave(DataRow pData)
        {
            try
            {
                var vo = new UserProfileItemVO();
                // Passes true so base fields such as the audit values are populated before they
                // are sent.
                populateVO(vo,
                           pData,
                           true);

                 return SyncSave(vo);
            }
            catch (Exception e)
            {
                // Attaches the failing row to the exception under the key "Params" so a handler
                // further up can see which data caused it.
                e.Data.Add("Params",
                           new DataRow[]
                           {
                               pData
                           });
                // A bare throw rethrows the same exception object with its original stack trace,
                // now carrying the added data.
                throw;
            }
        }

        /// <summary>
        /// Collects all items belonging to groups of one group type, including those outside their
        /// valid dates, because ListForGroup is called with true.
        /// </summary>
        public static List<UserProfileItemVO> ListByType(UserProfileGroupTypeVO.GroupTypeEnum profileType)
        {
            // Resolves the enum to its key string and looks up the matching type record through
            // TypeDO; a missing record leaves groupType null.
            var groupType = TelsaVio.Data.Sql.TypeDO.Instance.FindByKey<UserProfileGroupTypeVO>(UserProfileGroupTypeVO.TranslateEnumToString(profileType));

            // The null-conditional gives a null typeId when the lookup found nothing.
            var typeId = groupType?.Id;

            var upItems = new List<UserProfileItemVO>();

            // An unknown group type yields an empty list rather than an exception.
            if (!typeId.HasValue) { return upItems;}

            // Loads every group and filters in memory by type id; each group's GroupType must be
            // non-null for the comparison.
            var groups = UserProfileGroupDO.Instance.List().Where(g => g.GroupType.Id == typeId.Value).ToList();
            foreach (var group in groups)
            {
                // One database call per matching group. Results are appended in group order, so
                // with two matching groups of three and two items the result holds five items, the
                // first group's three first.
                upItems.AddRange(Instance.ListForGroup(group.Id, true));
            }

            return upItems;
        }
    }
}
