/*
 * Maps dynamic field items, their per-owner values and their per-user values between SQL Server
 * stored procedures and value objects. Read methods run a procedure, take the first result table
 * and feed each row through the populateVO overload for the target object. Those overloads match
 * columns by name and ignore columns they do not know. Write methods pack a value object into a
 * fixed array of SqlParameters and read generated ids back from an InputOutput first parameter.
 * Display settings are stored in one XML column: composeAttributes writes it on save and
 * parseAttributes reads it back on load. The SyncSave family rebuilds value objects from raw
 * DataRows and writes them, including the audit fields, without conversion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.Common;
using welvolor.dalnetix.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using welvolor.dalnetix.Data.Sql;
using System.Xml;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Data-access object for dynamic field items and their values, built on BaseDO helpers such as
    /// createSqlParameter, getParameterValue, getBooleanValue, getDateTimeValue and
    /// COMMAND_TIMEOUT.
    /// </summary>
    public class DynFldItemDO : BaseDO
    {
        /// <summary>
        /// Shared instance behind Instance; it stays null until the getter runs for the first time.
        /// </summary>
        private static DynFldItemDO _instance;
        /// <summary>
        /// Lazily creates one shared instance on first access and returns that same object on every
        /// later call.
        /// </summary>
        public static DynFldItemDO Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new DynFldItemDO();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Public, so callers can also create their own instances alongside the shared one; the
        /// class holds no per-instance state.
        /// </summary>
        public DynFldItemDO()
        {

        }

        /// <summary>
        /// Loads an item from a row without the base audit fields, which leaves IsLoaded false once
        /// the three-argument overload finishes.
        /// </summary>
        public void populateVO(DynFldItemVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Copies every non-null column of the row into the item, matching on column name; any
        /// column not listed in the switch is skipped. When populateBaseVO is true,
        /// populateBaseValueObject is called once for each non-null column before the switch runs.
        /// IsLoaded is set from the flag, so only a load that includes the base fields marks the
        /// item as loaded.
        /// </summary>
        public void populateVO(DynFldItemVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // DBNull columns are skipped before the switch, so a property whose column is null
                // keeps the value it already had, such as its default or an earlier load.
                if (dr[dc] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_0061":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0064":
                            vo.ValueId = dr[dc] == System.DBNull.Value ? Guid.Empty : (Guid)dr[dc];
                            break;
                        case "ID_0060_DFGROUP":
                            // Reference fields such as the group, predecessor, period, product and
                            // product group become objects that carry only the id; their other
                            // properties stay unloaded.
                            vo.Group = new DynFldGroupVO((Guid)dr[dc]);
                            break;
                        case "NAME_0061":
                            vo.Caption = dr[dc].ToString();
                            break;
                        case "KEY_0061":
                            vo.Key = dr[dc].ToString();
                            break;
                        case "IDNO1_0061":
                            vo.IdNo1 = dr[dc].ToString();
                            break;
                        case "SORDER_0061":
                            // The column's text must parse as an int; text that does not parse
                            // makes int.Parse throw FormatException and stops the load.
                            vo.SortOrder = int.Parse(dr[dc].ToString());
                            break;
                        case "ATTRIBS_0061":
                            // The XML attribute blob is decoded into Format, Text,
                            // LinkedToContactReport and ShowHistory by parseAttributes below.
                            parseAttributes(dr[dc].ToString(), vo);
                            break;
                        case "DATATYPE_0061":
                            // The stored type key is converted to the value-type enum here; save
                            // converts it back with MapDynFldValueTypeEnum.
                            vo.ValueType = DynFldItemVO.MapDataTypeKey(dr[dc].ToString());
                            break;
                        case "VALUELIST_0061":
                            vo.ListValues = dr[dc].ToString();
                            break;
                        case "ID_0061_PREDECESSOR":
                            vo.Predecessor = new DynFldItemVO((Guid)dr[dc]);
                            break;
                        case "SEARCHABLE_0061":
                            // The cast needs the column to arrive as a boxed int; any non-zero
                            // value counts as true.
                            vo.IsSearchable = ((int)dr[dc] == 0 ? false : true);
                            break;
                        case "READONLY_0061":
                            // Unlike SEARCHABLE, this flag is parsed from the column's text, so
                            // any column type whose text is an integer is accepted.
                            vo.IsReadOnly = (int.Parse(dr[dc].ToString()) == 0 ? false : true);
                            break;
                        case "VALUE_0064":
                            {
                                // The value is set through SetValue, and the dirty flag is cleared
                                // right after so that a freshly loaded value is not treated as a
                                // user edit.
                                vo.SetValue(dr[dc] == System.DBNull.Value ? null : dr[dc]);
                                vo.Value.ResetDirty();
                                break;
                            }
                        case "SHOWONCARD_0061":
                            vo.ShowOnCard = ((int)dr[dc] == 0 ? false : true);
                            break;
                        case "VALIDFROM_0061":
                            {
                                if (dr[dc] == System.DBNull.Value)
                                    vo.ValidFrom = System.DateTime.MinValue;
                                else
                                    vo.ValidFrom = (DateTime)dr[dc];
                                break;
                            }
                        case "VALIDTO_0061":
                            {
                                if (dr[dc] == System.DBNull.Value)
                                    vo.ValidTo = System.DateTime.MaxValue;
                                else
                                    vo.ValidTo = (DateTime)dr[dc];
                                break;
                            }
                        case "ID_3800_PERIOD":
                            vo.Period = new welvolor.dalnetix.Core.Values.PeriodVO((Guid)dr[dc]);
                            break;
                        case "LOGHISTORY_0061":
                            // Flags that go through getBooleanValue and dates that go through
                            // getDateTimeValue take their conversion rules from BaseDO rather than
                            // from direct casts.
                            vo.LogHistory = getBooleanValue(dr[dc]);
                            break;
                        case "HISTORYITEMCOUNT_0061":
                            vo.HistoryItemCount = int.Parse(dr[dc].ToString());
                            break;
                        case "HISTORYINMONTHS_0061":
                            vo.HistoryInMonths = int.Parse(dr[dc].ToString());
                            break;
                        case "IS_DYNAMIC_0061":
                            vo.IsDynamic = getBooleanValue(dr[dc]);
                            break;
                        case "DYNAMICSQL_0061":
                            vo.DynamicSQL = dr[dc].ToString();
                            break;
                        case "DEPENDSONPROFILES_0061":
                            vo.DependsOnProfiles = dr[dc].ToString();
                            break;
                        case "DEPENDSONMODULES_0061":
                            vo.DependsOnModules = dr[dc].ToString();
                            break;
                        case "EDITABLEFROM_0061":
                            vo.EditableFrom = getDateTimeValue(dr[dc]);
                            break;
                        case "EDITABLETO_0061":
                            vo.EditableTo = getDateTimeValue(dr[dc]);
                            break;
                        case "HasHistory":
                            vo.HasHistory = getBooleanValue(dr[dc]);
                            break;
                        case "ID_0600_PRODUCT":
                            vo.Product = new ProductVO((Guid)dr[dc]);
                            break;
                        case "ID_0607_PRODUCTGROUP":
                            vo.ProductGroup = new ProductGroupVO((Guid)dr[dc]);
                            break;
                        case "REFRESHFROM_0061":
                            vo.RefreshFrom = getDateTimeValue(dr[dc]);
                            break;
                        case "REFRESHTO_0061":
                            vo.RefreshTo = getDateTimeValue(dr[dc]);
                            break;
                        case "CRON_0061":
                            // Direct string casts here and for LASTRUNSTATUS need the column to
                            // hold a string; a non-null column of another type would make the cast
                            // throw.
                            vo.Cron = (string)dr[dc];
                            break;
                        case "LASTRUN_0061":
                            vo.LastRun = getDateTimeValue(dr[dc]);
                            break;
                        case "LASTRUNSTATUS_0061":
                            vo.LastRunStatus = (string)dr[dc];
                            break;
                        case "NEXTRUN_0061":
                            vo.NextRun = getDateTimeValue(dr[dc]);
                            break;
                        case "STATIC_RUN_0061":
                            vo.StaticRun = getDateTimeValue(dr[dc]);
                            break;
                        case "SERVER_IS_DYNAMIC_0061":
                            vo.ServerIsDynamic = getBooleanValue(dr[dc]);
                            break;
                    }
                }
            }
            // Runs after every column has been processed, so IsLoaded reflects only whether base
            // fields were requested, not how many columns matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Loads an item value without base fields, so IsLoaded ends as false.
        /// </summary>
        public void populateVO(DynFldItemVO.ItemValue vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Loads a per-user value from a row whose columns use the 0067 suffix, as in the
        /// procedures that save user values. Base fields are filled once for the whole row here,
        /// not once per column as in the item overload. There is no DBNull guard in front of the
        /// switch, so the id, owner, item and activity columns must be non-null for their casts to
        /// succeed.
        /// </summary>
        public void populateVO(DynFldItemVO.UserItemValue vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                switch (dc.ColumnName)
                {
                    case "ID_0067":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0001_OWNER":
                        vo.Owner = new UserVO((Guid)dr[dc]);
                        break;
                    case "ID_0061_DFITEM":
                        vo.DynFldItem = new DynFldItemVO((Guid)dr[dc]);
                        break;
                    case "ID_0200_ACTIVITY":
                        vo.Activity = new ActivityVO((Guid)dr[dc]);
                        break;
                    case "VALUE_0067":
                        // The value is always kept as a string or null, whatever the column's SQL
                        // type is.
                        vo.Value = dr[dc] == DBNull.Value ? (Object)null : dr[dc].ToString();
                        break;
                    case "ID_0090_USER":
                        // A null user column gives a null User, not an empty UserVO.
                        vo.User = dr[dc] == DBNull.Value ? null : new UserVO((Guid)dr[dc]);
                        break;
                }
            }
            // Set after the loop, so it depends only on the flag, as in the other overloads.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Loads a per-owner value (0064 columns). The owner's concrete type is not known from the
        /// row, so it becomes an UnknownVO that carries only the id.
        /// </summary>
        public void populateVO(DynFldItemVO.ItemValue vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                switch (dc.ColumnName)
                {
                    case "ID_0064":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0001_OWNER":
                        vo.Owner = new UnknownVO((Guid)dr[dc]);
                        break;
                    case "ID_0061_DFITEM":
                        vo.DynFldItem = new DynFldItemVO((Guid)dr[dc]);
                        break;
                    case "VALUE_0064":
                        vo.Value = dr[dc] == DBNull.Value ? (Object)null : dr[dc].ToString();
                        break;
                    case "ID_0090_USER":
                        // A null user column maps to Guid.Empty rather than to null, because
                        // UserId is a Guid.
                        vo.UserId = dr[dc] == DBNull.Value ? Guid.Empty : (Guid)dr[dc];
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks an item up by Id and fills the same object in place. It returns false and leaves
        /// the object unchanged when the procedure returns no rows, and only the first row is used.
        /// </summary>
        public bool find(DynFldItemVO vo)
        {
            SqlParameter[] prms = new SqlParameter[1];
                prms[0] = createSqlParameter("@ID_0061", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_find", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            populateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }
        
        /// <summary>
        /// Same pattern as find, but the lookup uses vo.Key.
        /// </summary>
        public bool findByKey(DynFldItemVO vo)
        {
            SqlParameter[] prms = new SqlParameter[1];
                prms[0] = createSqlParameter("@KEY_0061", SqlDbType.NVarChar, vo.Key);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_find_by_key", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            populateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Same pattern as find, but calls a procedure whose name says it also includes deactivated
        /// items.
        /// </summary>
        public bool findIncludingDeactivated(DynFldItemVO vo)
        {
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = createSqlParameter("@ID_0061", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_find_including_deactivated", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
                return false;
            populateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Fills the given value for its owner and item pair; Owner and DynFldItem must both be
        /// set, because their ids are read to build the parameters. It returns false when no row
        /// matches.
        /// </summary>
        public bool findValueForOwner(DynFldItemVO.ItemValue pItemValue)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pItemValue.Owner.Id);
            prms[1] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pItemValue.DynFldItem.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_find_Item_for_Owner", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count > 0)
            {
                this.populateVO(pItemValue, ds.Tables[0].Rows[0]);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the raw DataSet of user values for an item, schedule day and user, or null when
        /// there is no table or no row. The schedule day is passed as text through its
        /// ArtificialId.
        /// </summary>
        public System.Data.DataSet GetValuesForItemScheduledayAndUser(DynFldItemVO pDynFldItem, UserVO pUser, ScheduleDayVO pScheduleDay)
        {
            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[3];
            prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pDynFldItem.Id);
            prms[lIdx++] = createSqlParameter("@ID_0201_SCHEDULEDAY", SqlDbType.NVarChar, pScheduleDay.ArtificialId);
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id);
            DataSet lResult = SqlHelper.ExecuteDataset("proc_T0067_DFUSERVALUE_GetValuesForItemScheduledayAndUser", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (lResult != null && lResult.Tables.Count > 0 && lResult.Tables[0].Rows.Count > 0)
                return lResult;

            return null;
        }

        /// <summary>
        /// Counts stored values for an item, a set of users, a value text and a target group type,
        /// and returns the first cell of the first row, or -1 when no row comes back.
        /// </summary>
        public int getNumberOfValuesForUser(string pValue, IEnumerable<UserVO> pUsers, DynFldItemVO pItem, IValueObject targetGroupType)
        {
            string targetGroupVal = null;
            // The type is matched exactly, so a subclass of PersonVO or InstitutionVO does not
            // match. For example, a PersonVO sends "PERSON", and any other type sends null for
            // @GROUP_TYPE. targetGroupType must not be null, because GetType is called on it.
            if(targetGroupType.GetType() == typeof(PersonVO))
            {
                targetGroupVal = "PERSON";
            }
            else
            {
                if(targetGroupType.GetType() == typeof(InstitutionVO))
                {
                    targetGroupVal = "INSTITUTION";
                }
            }

            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[4];

            prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pItem == null ? null : pItem.Id);
            // The users go through buildIdListSQL and are sent as one text parameter; a null
            // collection sends an empty string instead.
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.VarChar, pUsers == null ? "" : buildIdListSQL(pUsers, false));
            prms[lIdx++] = createSqlParameter("@VALUE_0064", SqlDbType.NVarChar, 4000, pValue == null ? null : pValue);
            prms[lIdx++] = createSqlParameter("@GROUP_TYPE", SqlDbType.NVarChar, 50, targetGroupVal == null ? null : targetGroupVal);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_count_values_for_user", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // The procedure must return an int in the first column, because the result is unboxed
            // with a direct cast.
            if (ds.Tables[0].Rows.Count > 0)
                return (int)ds.Tables[0].Rows[0][0];
            return -1;
        }

        /// <summary>
        /// Counts institutions for an item and a user, with either one passed through
        /// getParameterValue; it returns -1 when the result has no row.
        /// </summary>
        public int getInstitutionWithVDLInTargetGroupCount(UserVO user, DynFldItemVO item)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(item));
            prms[1] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_count_institution_with_VDL_in_TG", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count > 0)
                return (int)ds.Tables[0].Rows[0][0];
            return -1;
        }

        /// <summary>
        /// Inserts or updates an item through one procedure call with 25 parameters. The first
        /// parameter carries the current Id in and the stored Id out, so a new item gets its
        /// generated Id written back. It returns true whenever no exception is thrown.
        /// </summary>
        public bool save(DynFldItemVO pVO, UserVO pChangeUser)
        {
            // The attribute XML is built first because its length sets the size of the
            // @ATTRIBS_0061 parameter.
            string lAttribs = composeAttributes(pVO);

            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[25];

            // Declared as InputOutput so the procedure can return the Id; it has to stay at index
            // 0, because prms[0] is read back after the call.
            prms[lIdx++] = createSqlParameter("@ID_0061", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[lIdx++] = createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Group));
            prms[lIdx++] = createSqlParameter("@ID_0061_PREDECESSOR", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Predecessor));
            prms[lIdx++] = createSqlParameter("@NAME_0061", SqlDbType.NVarChar, 250, pVO.Caption);
            prms[lIdx++] = createSqlParameter("@KEY_0061", SqlDbType.NVarChar, 20, pVO.Key);
            prms[lIdx++] = createSqlParameter("@IDNO1_0061", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo1));
            prms[lIdx++] = createSqlParameter("@DATATYPE_0061", SqlDbType.NVarChar, 20, DynFldItemVO.MapDynFldValueTypeEnum(pVO.ValueType));
            prms[lIdx++] = createSqlParameter("@VALUELIST_0061", SqlDbType.NText, pVO.ListValues);
            prms[lIdx++] = createSqlParameter("@SEARCHABLE_0061", SqlDbType.Int, (pVO.IsSearchable ? 1 : 0));
            prms[lIdx++] = createSqlParameter("@READONLY_0061", SqlDbType.Int, (pVO.IsReadOnly ? 1 : 0));
            prms[lIdx++] = createSqlParameter("@ATTRIBS_0061", SqlDbType.NText, lAttribs.Length, lAttribs);
            prms[lIdx++] = createSqlParameter("@SHOWONCARD_0061", SqlDbType.Int, pVO.ShowOnCard);
            prms[lIdx++] = createSqlParameter("@VALIDFROM_0061", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            prms[lIdx++] = createSqlParameter("@VALIDTO_0061", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            // An empty login name is sent as null; LoginName must not be null, because Equals is
            // called on it.
            prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            prms[lIdx++] = createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Period));
            prms[lIdx++] = createSqlParameter("@LOGHISTORY_0061", SqlDbType.Bit, pVO.LogHistory);
            prms[lIdx++] = createSqlParameter("@HISTORYITEMCOUNT_0061", SqlDbType.Int, pVO.HistoryItemCount);
            prms[lIdx++] = createSqlParameter("@HISTORYINMONTHS_0061", SqlDbType.Int, pVO.HistoryInMonths);
            prms[lIdx++] = createSqlParameter("@REFRESHFROM_0061", SqlDbType.DateTime, getParameterValue(pVO.RefreshFrom));
            prms[lIdx++] = createSqlParameter("@REFRESHTO_0061", SqlDbType.DateTime, getParameterValue(pVO.RefreshTo));
            prms[lIdx++] = createSqlParameter("@CRON_0061", SqlDbType.VarChar, 40, pVO.Cron);
            prms[lIdx++] = createSqlParameter("@LASTRUN_0061", SqlDbType.DateTime, getParameterValue(pVO.LastRun));
            prms[lIdx++] = createSqlParameter("@LASTRUNSTATUS_0061", SqlDbType.NVarChar, 500, pVO.LastRunStatus);
            prms[lIdx++] = createSqlParameter("@NEXTRUN_0061", SqlDbType.DateTime, getParameterValue(pVO.NextRun));

            SqlHelper.ExecuteNonQuery("proc_T0061_DFITEM_save", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // The Id is read back only after ExecuteNonQuery returns, which is the point at which
            // output parameter values are available.
            pVO.Id = (Guid)prms[0].Value;
            return true;
        }

        /// <summary>
        /// Lists the items of one group and gives each the caller's group object, replacing the
        /// id-only group that populateVO builds from the row.
        /// </summary>
        public List<DynFldItemVO> list(DynFldGroupVO pGroupVO)
        {
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, pGroupVO.Id);
            DataSet lData = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_for_DFGROUP", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in lData.Tables[0].Rows)
            {
                DynFldItemVO lItemVO = new DynFldItemVO();
                populateVO(lItemVO, dr);
                // The assignment happens after populateVO, so the shared group object wins over
                // the id-only group built from the row.
                lItemVO.Group = pGroupVO;
                lResult.Add(lItemVO);
            }
            return lResult;
        }

        /// <summary>
        /// Loads every item the list procedure returns, with no parameters and no filtering in
        /// code.
        /// </summary>
        public List<DynFldItemVO> ListAll()
        {
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            DataSet lData = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in lData.Tables[0].Rows)
            {
                DynFldItemVO lItemVO = new DynFldItemVO();
                populateVO(lItemVO, dr);
                lResult.Add(lItemVO);
            }
            return lResult;
        }

        /// <summary>
        /// Lists items together with their values for one owner, optionally for one group. When
        /// loadPredecessors is true, the procedure is expected to return a second table of
        /// predecessor rows, and these are used to fill each item's predecessor chain.
        /// </summary>
        public List<DynFldItemVO> listWithValues(DynFldGroupVO pGroupVO, IValueObject pOwnerVO, bool loadPredecessors = false)
        {
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            SqlParameter[] prms = new SqlParameter[3];
            // A null group sends a null group id; in that case the Group built from the row is
            // kept, because the override below is skipped.
            prms[0] = createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, pGroupVO == null ? null : pGroupVO.Id);
            prms[1] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerVO.Id);
            prms[2] = createSqlParameter("@LoadPredecessors", SqlDbType.Bit, loadPredecessors);
            var lData = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_for_DFGROUP_with_VALUES", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in lData.Tables[0].Rows)
            {
                DynFldItemVO lItemVO = new DynFldItemVO();
                populateVO(lItemVO, dr);
                if (pGroupVO != null)
                {
                    lItemVO.Group = pGroupVO;
                }
                lResult.Add(lItemVO);
            }

            // Predecessors are filled only after every item has been built, and they are taken
            // from table 1, not table 0.
            if (loadPredecessors)
            {
                foreach (var result in lResult)
                    LoadPredecessor(result.Predecessor, lData.Tables[1].Rows);
            }

            return lResult;
        }

        /// <summary>
        /// Fills a predecessor in place from the first row whose ID_0061 equals its Id, then
        /// follows that row's own predecessor in the same way. For example, in a chain A→B→C the C
        /// row fills C, and its ID_0061_PREDECESSOR column produces B, which is then filled in
        /// turn. The walk stops at a null predecessor or at an id that has no row.
        /// </summary>
        private void LoadPredecessor(DynFldItemVO predecessor, DataRowCollection rows)
        {
            if (predecessor == null)
                return;
            foreach (DataRow row in rows)
            {
                // The Guid is compared with the boxed column value through Equals, so a row whose
                // ID_0061 is DBNull never matches.
                if (predecessor.Id.Equals(row["ID_0061"]))
                {
                    populateVO(predecessor, row);
                    // Each level scans all rows again, so the work grows with chain length times
                    // row count.
                    LoadPredecessor(predecessor.Predecessor, rows);
                    return;
                }
            }
        }

        /// <summary>
        /// Saves one owner value after normalising it to text for the given value type, and writes
        /// the generated Id back to pValue. Any exception, including the Owner and DynFldItem
        /// checks, is wrapped in a BaseException whose message names the value, the item id and the
        /// owner id.
        /// </summary>
        public bool saveValue(DynFldItemVO.ItemValue pValue, UserVO pChangeUser, bool pChangeLog, DynFldItemVO.DynFldValueType? valueType = null)
        {
            try
            {
                Object lValue = pValue.Value;

                // When valueType is null or is neither Text nor Date, the raw Value is passed
                // through unchanged.
                switch (valueType)
                {
                    case DynFldItemVO.DynFldValueType.Text:
                        // Decimals are formatted with the invariant culture, so 1234.5m becomes
                        // "1234.5" on every machine, independent of the current culture's decimal
                        // separator; a null Value stays null.
                        if (pValue.Value is decimal)
                        {
                            var dVal = (decimal)pValue.Value;
                            lValue = dVal.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            lValue = pValue.Value?.ToString();
                        }
                        break;
                    case DynFldItemVO.DynFldValueType.Date:
                        // A DateTime is used as is, and anything else is parsed from its text; the
                        // result is stored as four-digit year, month and day with hyphens, and the
                        // time part is dropped. A null Value throws here and ends up in the
                        // wrapping catch.
                        DateTime dtVal = (pValue.Value as DateTime?) ?? DateTime.Parse(pValue.Value.ToString());
                        lValue = dtVal.ToString("yyyy-MM-dd");
                        break;
                }

                // The checks run after the conversion but still inside the try, so their
                // exceptions also reach the catch and get wrapped.
                if (pValue.Owner == null)
                    throw new BaseException("DynFldItem.Value - Owner object not filled up");
                if (pValue.DynFldItem == null)
                    throw new BaseException("DynFldItem.Value - Item not filled up");

                int lIdx = 0;
                SqlParameter[] prms = new SqlParameter[7];

                // The Id goes through getParameterValue and the parameter is InputOutput, so a new
                // value gets its Id from the procedure.
                prms[lIdx++] = createSqlParameter("@ID_0064", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pValue.Id));
                prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pValue.Owner));
                prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(pValue.DynFldItem));
                prms[lIdx++] = createSqlParameter("@VALUE_0064", SqlDbType.NVarChar, 4000, lValue);
                prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
                prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pValue.UserId));
                prms[lIdx++] = createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
                lIdx = SqlHelper.ExecuteNonQuery("proc_T0064_DFVALUE_save", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                // The stored Id is copied back so that later saves update this row.
                pValue.Id = (Guid)prms[0].Value;
                return true;
            }
            catch (Exception ex)
            {
                // The message text is built from the original Value, not from the converted text
                // that was sent to the procedure.
                throw new BaseException("Error on saving value: [" + (pValue.Value?.ToString() ?? String.Empty) + "] for FDITEM_ID:{" + getParameterValue(pValue.DynFldItem).ToString() + "} OWNER_ID:{" + getParameterValue(pValue.Owner).ToString() + "} !!", ex);
            }
        }

        /// <summary>
        /// Saves a per-user value. Owner, DynFldItem and Activity must be set, because Activity.Id
        /// is read without a null check. Errors are wrapped with the value, item, owner and
        /// activity ids in the message.
        /// </summary>
        public bool saveUserValue(DynFldItemVO.UserItemValue pValue, UserVO pChangeUser, bool pChangeLog)
        {
            try
            {
                if (pValue.Owner == null)
                    throw new BaseException("DynFldItem.Value - Owner object not filled up");
                if (pValue.DynFldItem == null)
                    throw new BaseException("DynFldItem.Value - Item not filled up");

                int lIdx = 0;
                SqlParameter[] prms = new SqlParameter[8];

                // The id goes in as null on every call, so the stored id is always the one the
                // procedure returns, not the one pValue already had.
                prms[lIdx++] = createSqlParameter("@ID_0067", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null);
                prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pValue.Owner));
                prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(pValue.DynFldItem));
                prms[lIdx++] = createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, pValue.Activity.Id);
                prms[lIdx++] = createSqlParameter("@VALUE_0067", SqlDbType.NVarChar, 4000, getParameterValue(pValue.Value));
                prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
                prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pValue.User == null ? null : pValue.User.Id);
                prms[lIdx++] = createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
                lIdx = SqlHelper.ExecuteNonQuery("proc_T0067_DFUSERVALUE_save", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                // The returned id is written both to the item's UserValueId and to the value
                // itself, so the item refers to the value that was just saved.
                pValue.DynFldItem.UserValueId = (Guid)prms[0].Value;
                pValue.Id = (Guid)prms[0].Value;
                return true;
            }
            catch (Exception ex)
            {
                // The catch reads pValue.Activity.Id again when it builds the message.
                throw new BaseException("Error on saving value: [" + getParameterValue(pValue.Value).ToString() 
                    + "] for FDITEM_ID:{" + getParameterValue(pValue.DynFldItem).ToString() 
                    +"} OWNER_ID:{" + getParameterValue(pValue.Owner).ToString() 
                    + "} ACTIVITY_ID:{" + pValue.Activity.Id.ToString() + "}!!", ex);
            }
        }

        /// <summary>
        /// Writes an owner value as it is, including its created and changed dates and users, flag
        /// and origin, instead of stamping only a change user as saveValue does. The Id is passed
        /// in and read back, so the stored Id ends up on the object.
        /// </summary>
        private bool SyncSave(DynFldItemVO.ItemValue pVO)
        {
            if (pVO.Owner == null)
                throw new BaseException("Owner object not filled up");
            if (pVO.DynFldItem == null)
                throw new BaseException("Item not filled up");

            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[11];

            prms[lIdx++] = createSqlParameter("@ID_0064", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
            prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pVO.DynFldItem.Id);
            prms[lIdx++] = createSqlParameter("@VALUE_0064", SqlDbType.NVarChar, 4000, pVO.Value);
            prms[lIdx++] = createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            prms[lIdx++] = createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            prms[lIdx++] = createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            prms[lIdx++] = createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // Origin is stored as a single character produced by the value object's
            // convertOriginToChar.
            prms[lIdx++] = createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pVO.UserId));
           
            SqlHelper.ExecuteNonQuery("proc_T0064_DFVALUE_save_sync", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)prms[0].Value;
            return true;
        }

        /// <summary>
        /// Sync counterpart for per-user values; unlike saveUserValue, it checks Activity and
        /// passes in the object's own Id.
        /// </summary>
        private bool SyncSave(DynFldItemVO.UserItemValue pVO)
        {
            if (pVO.Owner == null)
                throw new BaseException("Owner object not filled up");
            if (pVO.DynFldItem == null)
                throw new BaseException("Item not filled up");
            // Checked here because Activity.Id is read while the parameters are built.
            if (pVO.Activity == null)
                throw new BaseException("Activity not filled up");

            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[12];

            prms[lIdx++] = createSqlParameter("@ID_0067", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
            prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pVO.DynFldItem.Id);
            prms[lIdx++] = createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, pVO.Activity.Id);
            prms[lIdx++] = createSqlParameter("@VALUE_0067", SqlDbType.NVarChar, 4000, pVO.Value);
            prms[lIdx++] = createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            prms[lIdx++] = createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            prms[lIdx++] = createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            prms[lIdx++] = createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            prms[lIdx++] = createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pVO.User == null ? null : pVO.User.Id);
           
            SqlHelper.ExecuteNonQuery("proc_T0067_DFUSERVALUE_save_sync", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)prms[0].Value;
            return true;
        }

        private bool SyncSave(DynFldItemVO.ItemValue pVO, bool saveToHistory)
        {
            if (pVO.Owner == null)
                throw new BaseException("Owner object not filled up");
            if (pVO.DynFldItem == null)
                throw new BaseException("Item not filled up");

            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[12];

            prms[lIdx++] = createSqlParameter("@ID_0064", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
            prms[lIdx++] = createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pVO.DynFldItem.Id);
            prms[lIdx++] = createSqlParameter("@VALUE_0064", SqlDbType.NVarChar, 4000, pVO.Value);
            prms[lIdx++] = createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            prms[lIdx++] = createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            prms[lIdx++] = createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            prms[lIdx++] = createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            prms[lIdx++] = createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pVO.UserId));
            // Passed as a bit; what it does is up to the save_sync procedure.
            prms[lIdx++] = createSqlParameter("@saveToHistory", SqlDbType.Bit, saveToHistory);

            SqlHelper.ExecuteNonQuery("proc_T0064_DFVALUE_save_sync", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)prms[0].Value;
            return true;
        }

        /// <summary>
        /// Picks the kind of value from the row's columns: ID_0064 means an owner value and ID_0067
        /// means a per-user value, and any other row returns false without writing. The value
        /// object is built with base fields so that the audit columns are carried over.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                // ID_0064 is tested first, so a row that has both id columns is saved as an owner
                // value.
                if (pData.Table.Columns.Contains("ID_0064"))
                {
                    DynFldItemVO.ItemValue lItemValue = new DynFldItemVO.ItemValue();
                    populateVO(lItemValue, pData, true);
                    return SyncSave(lItemValue);
                }
                else
                    if (pData.Table.Columns.Contains("ID_0067"))
                    {
                        DynFldItemVO.UserItemValue lUserItemValue = new DynFldItemVO.UserItemValue();
                        populateVO(lUserItemValue, pData, true);
                        return SyncSave(lUserItemValue);
                    }
                    else
                        return false;
            }
            catch (Exception ex)
            {
                // The row is attached to the exception's Data under "Params", and the bare throw
                // rethrows the same exception with its original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Always treats the row as an owner value, without looking at which id column it has, and
        /// passes saveToHistory on to the sync save.
        /// </summary>
        public bool SyncSave(DataRow pData, bool saveToHistory)
        {
            try
            {
                DynFldItemVO.ItemValue lItemValue = new DynFldItemVO.ItemValue();
                populateVO(lItemValue, pData, true);
                return SyncSave(lItemValue, saveToHistory);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of quoted values for SQL text, passing each value through
        /// doubleAnyApostrophe. For example, the values a and b give 'a','b'. It returns null for
        /// an empty sequence rather than an empty string.
        /// </summary>
        public string buildValueListSQL(IEnumerable<DynFldItemVO.ItemValueRelation> pItemValuesRelation)
        {
            if (pItemValuesRelation.Any() == false)
                return null;

            string lResult = "";
            foreach (DynFldItemVO.ItemValueRelation lItemValueRelation in pItemValuesRelation)
            {
                // A comma is added before every entry except the first, which is found by checking
                // whether the result is still empty.
                lResult += (lResult.Equals("") ? "" : ",");
                lResult += ("'" + doubleAnyApostrophe(lItemValueRelation.Value) + "'");
            }

            return lResult;
        }

        /// <summary>
        /// Same format as buildValueListSQL, built from the Relation of each entry instead of its
        /// Value.
        /// </summary>
        public string buildRelationListSQL(IEnumerable<DynFldItemVO.ItemValueRelation> pItemValuesRelation)
        {
            if (pItemValuesRelation.Any() == false)
                return null;

            string lResult = "";
            foreach (DynFldItemVO.ItemValueRelation lItemValueRelation in pItemValuesRelation)
            {
                lResult += (lResult.Equals("") ? "" : ",");
                lResult += ("'" + doubleAnyApostrophe(lItemValueRelation.Relation) + "'");
            }

            return lResult;
        }

        /// <summary>
        /// Builds a quoted, comma-separated list of the value-type keys of each relation's item. A
        /// null sequence also gives null here, and every DynFldItem must be non-null.
        /// </summary>
        public string buildTypeListSQL(IEnumerable<DynFldItemVO.ItemValueRelation> pItemValueRelations)
        {
            if (pItemValueRelations == null || pItemValueRelations.Any() == false)
                return null;

            string result = "";
            foreach (var rel in pItemValueRelations)
            {
                result += (result.Equals("") ? "" : ",");
                // Type keys come from MapDynFldValueTypeEnum and are not passed through
                // doubleAnyApostrophe.
                result += ("'" + DynFldItemVO.MapDynFldValueTypeEnum(rel.DynFldItem.ValueType) + "'");
            }
            return result;
        }

        /// <summary>
        /// Deletes an item by Id, sending the change user's login or null when it is empty; it
        /// returns true whenever no exception is thrown.
        /// </summary>
        public bool delete(DynFldItemVO pVO, UserVO pChangeUser)
        {
            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[2];
            prms[lIdx++] = createSqlParameter("@ID_0061", SqlDbType.UniqueIdentifier, pVO.Id);
            prms[lIdx++] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            lIdx = SqlHelper.ExecuteNonQuery("proc_T0061_DFITEM_delete", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Deletes one owner value by its 0064 id, with the same change-user rule as delete.
        /// </summary>
        public bool DeleteValue(Guid valueId, UserVO pChangeUser)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = createSqlParameter("@ID_0064", SqlDbType.UniqueIdentifier, valueId);
            prms[1] = createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T0064_DFVALUE_delete", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Reads the ATTRIBS XML that composeAttributes writes. Empty or whitespace-only text
        /// returns at once. Any exception during loading or reading is caught and dropped, so the
        /// item keeps whatever fields were set before the failure.
        /// </summary>
        private void parseAttributes(string pXmlText, DynFldItemVO pItem)
        {
            if (pXmlText.Trim().Equals(""))
                return;
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            try
            {
                xdoc.LoadXml(pXmlText);
                System.Xml.XmlNode lData = xdoc.SelectSingleNode("/data");
                // The root must be named data; if it is missing, lData is null, the next call
                // throws, and the catch ends parsing.
                System.Xml.XmlNode lFormat = lData.SelectSingleNode("format");
                // The description and the two flags are read only when a format element exists;
                // composeAttributes always writes one, so text it produced always reaches these
                // reads.
                if (lFormat != null)
                {
                    pItem.Format = ParseFormat(lFormat);
                    pItem.Text = XmlHelper.getNodeSubNodeValue(lData, "descr");
                    pItem.LinkedToContactReport = XmlHelper.getNodeYesNoAttributeValue(lData, "linkedtocr");
                    pItem.ShowHistory = XmlHelper.getNodeYesNoAttributeValue(lData, "showhistory");
                    // lFormat is reused to hold the image element.
                    lFormat = lData.SelectSingleNode("image");
                    // The icon is decoded only when the image element has a size attribute greater
                    // than zero, and the element's value must be valid Base64.
                    if (lFormat != null && XmlHelper.getNodeIntAttributeValue(lFormat, "size") > 0)
                        pItem.Format.Icon = Convert.FromBase64String(XmlHelper.getNodeValue(lFormat));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a FormatInfo from the attributes of a format element. A null node returns a
        /// default FormatInfo, and colour or value read failures fall back to Color.Empty or an
        /// empty string instead of ending the parse.
        /// </summary>
        private DynFldItemVO.FormatInfo ParseFormat(System.Xml.XmlNode FormatNode)
        {
            DynFldItemVO.FormatInfo lResult = new DynFldItemVO.FormatInfo();
            if (FormatNode == null)
                return lResult;
            lResult.Italic = XmlHelper.getNodeYesNoAttributeValue(FormatNode, "italic");
            lResult.Bold = XmlHelper.getNodeYesNoAttributeValue(FormatNode, "bold");
            lResult.Underline = XmlHelper.getNodeYesNoAttributeValue(FormatNode, "underline");
            lResult.FontSizeDifference = XmlHelper.getNodeIntAttributeValue(FormatNode, "fontsizediff");
            try
            {
                // ColorTranslator.FromHtml accepts HTML colour text such as "#FF0000" or a named
                // colour; text it cannot parse throws, and the catch then sets Color.Empty.
                lResult.ForeColor = System.Drawing.ColorTranslator.FromHtml(
                    XmlHelper.getNodeStringAttributeValue(FormatNode, "forecolor"));
            }
            catch
            {
                lResult.ForeColor = Color.Empty;
            }
            try
            {
                lResult.BackColor = System.Drawing.ColorTranslator.FromHtml(
                    XmlHelper.getNodeStringAttributeValue(FormatNode, "backcolor"));
            }
            catch
            {
                lResult.BackColor = Color.Empty;
            }
            lResult.Italic = XmlHelper.getNodeYesNoAttributeValue(FormatNode, "italic");
            try
            {
                // Value is written back only when it is not empty (see ComposeFormat), so a
                // missing attribute reads as its default.
                lResult.Value = XmlHelper.getNodeStringAttributeValue(FormatNode, "value");
            }
            catch
            {
                lResult.Value = string.Empty;
            }
            return lResult;
        }

        /// <summary>
        /// Serialises the item's display settings into the XML that is stored in ATTRIBS_0061.
        /// Format and Text must not be null, because their members are read directly.
        /// </summary>
        private string composeAttributes(DynFldItemVO pItem)
        {
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            System.Xml.XmlNode lData = xdoc.CreateElement("data");
            xdoc.AppendChild(lData);
            // A format element is always appended, even when all its attributes are defaults, so
            // parseAttributes always finds one and reads the rest.
            System.Xml.XmlNode lFormat = ComposeFormat(xdoc, lData, pItem.Format);
            // Flags are written only when true; a missing attribute is read back as false.
            if (pItem.LinkedToContactReport)
                XmlHelper.setNodeAttribute(lData, "linkedtocr", pItem.LinkedToContactReport);
            if (pItem.ShowHistory)
                XmlHelper.setNodeAttribute(lData, "showhistory", pItem.ShowHistory);
            // The description is stored as CDATA and only when it is not empty.
            if (!pItem.Text.Equals(""))
                XmlHelper.setNodeSubNodeCDataValue(lData, "descr", pItem.Text);
            // The image element records the icon's length in bytes as size, which parseAttributes
            // requires to be greater than zero before it decodes the Base64 content.
            if (pItem.Format.Icon != null)
            {
                lFormat = xdoc.CreateElement("image");
                XmlHelper.setNodeAttribute(lFormat, "size", pItem.Format.Icon.Length);
                lData.AppendChild(lFormat);
                XmlHelper.setNodeSubNodeCDataValue(lData, "image", Convert.ToBase64String(pItem.Format.Icon));
            }
            // The XML is returned without a declaration, as InnerXml of a document whose single
            // root is data.
            return xdoc.InnerXml;
        }

        /// <summary>
        /// Creates a format element under root and writes only the attributes that differ from
        /// their defaults (false, 0, Color.Empty, empty string), so a round trip through
        /// ParseFormat gives back the same values. Format.Value must not be null.
        /// </summary>
        public System.Xml.XmlNode ComposeFormat(XmlDocument doc, System.Xml.XmlNode root, DynFldItemVO.FormatInfo Format)
        {
            System.Xml.XmlNode lResult = doc.CreateElement("format");
            root.AppendChild(lResult);

            if (Format.Italic != false)
                XmlHelper.setNodeAttribute(lResult, "italic", Format.Italic);
            if (Format.Underline != false)
                XmlHelper.setNodeAttribute(lResult, "underline", Format.Underline);
            if (Format.Bold != false)
                XmlHelper.setNodeAttribute(lResult, "bold", Format.Bold);
            if (Format.FontSizeDifference != 0)
                XmlHelper.setNodeAttribute(lResult, "fontsizediff", Format.FontSizeDifference);
            // Colours are written with ColorTranslator.ToHtml, which ParseFormat can read back
            // through FromHtml.
            if (!Format.ForeColor.Equals(Color.Empty))
                XmlHelper.setNodeAttribute(lResult, "forecolor",
                    System.Drawing.ColorTranslator.ToHtml(Format.ForeColor));
            if (!Format.BackColor.Equals(Color.Empty))
                XmlHelper.setNodeAttribute(lResult, "backcolor",
                    System.Drawing.ColorTranslator.ToHtml(Format.BackColor));
            if (!Format.Value.Equals(string.Empty))
                XmlHelper.setNodeAttribute(lResult, "value",
                    Format.Value);
            return lResult;
        }

        /// <summary>
        /// Returns lightweight items that have only Text and OwnerVO set, one for each row the
        /// procedure returns for the owner and user.
        /// </summary>
        public List<DynFldItemVO> getTGSForOwnerAndUser(BaseVO pOwner, UserVO pUser)
        {
            int lIdx = 0;
            SqlParameter[] prms = new SqlParameter[2];
            prms[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
            prms[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id);
            DataSet lData = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_find_TG_for_Owner_User", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            foreach (DataRow dr in lData.Tables[0].Rows)
            {
                DynFldItemVO lItemVO = new DynFldItemVO();
                lItemVO.Text = dr["NAME_0061"].ToString();
                // A DBNull ID_0064 turns into an empty string through ToString, and that case
                // gives a null OwnerVO.
                if (dr["ID_0064"].ToString() != "")
                    lItemVO.OwnerVO = new Guid(dr["ID_0064"].ToString());
                else
                    lItemVO.OwnerVO = null;
                lResult.Add(lItemVO);
            }

            return lResult;
        }

        public DynFldItemVO GetSelectedTargetGroup(UserVO user)
        {
            SqlParameter prm = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(user));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_get_Selected_Target_Group", new SqlParameter[] { prm }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count > 0)
            {
                DynFldItemVO result = new DynFldItemVO();
                populateVO(result, ds.Tables[0].Rows[0]);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Lazy iterator: the procedure runs only when enumeration starts, and it runs again on
        /// each new enumeration.
        /// </summary>
        public IEnumerable<DynFldItemVO> ListTargetGroups()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Target_Groups", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Rows are enumerated as object, so each one is cast back to DataRow.
            foreach (var row in ds.Tables[0].Rows)
            {
                DynFldItemVO result = new DynFldItemVO();
                populateVO(result, (DataRow)row);
                yield return result;
            }
        }

        /// <summary>
        /// Lists target groups for one org unit through the same procedure as ListTargetGroups. It
        /// returns null when there is no DataSet or no table, and an empty list when the table has
        /// no rows.
        /// </summary>
        public List<DynFldItemVO> listTargetGroups(OrgUnitVO orgUnit)
        {
            SqlParameter prm = createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(orgUnit));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Target_Groups", new SqlParameter[] { prm }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0) return null;
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldItemVO lItem = new DynFldItemVO();
                populateVO(lItem, dr);
                lResult.Add(lItem);
            }
            return lResult;
        }
        
        /// <summary>
        /// Lists target groups for a user through a separate procedure, with the same rules for
        /// null and empty results as the org-unit overload.
        /// </summary>
        public List<DynFldItemVO> listTargetGroups(UserVO user)
        {
            SqlParameter prm = createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, getParameterValue(user));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Target_Groups_for_User", new SqlParameter[] { prm }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0) return null;
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldItemVO lItem = new DynFldItemVO();
                populateVO(lItem, dr);
                lResult.Add(lItem);
            }
            return lResult;
        }

        /// <summary>
        /// Sends a list of org units as one text parameter; a size of -1 declares it as
        /// varchar(max).
        /// </summary>
        public List<DynFldItemVO> listTargetGroups(string orgUnitList)
        {
            SqlParameter prm = createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.VarChar, -1, getParameterValue(orgUnitList));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Target_Groups", new SqlParameter[] { prm }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0) return null;
            List<DynFldItemVO> lResult = new List<DynFldItemVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldItemVO lItem = new DynFldItemVO();
                populateVO(lItem, dr);
                lResult.Add(lItem);
            }
            return lResult;
        }

        /// <summary>
        /// Returns the ratings DataSet for an owner, optionally for a user and a key, or null when
        /// there is no table.
        /// </summary>
        public DataSet listRatingsForOwner(IValueObject vo, UserVO user, string key)
        {
            int lIdx = 0;
            SqlParameter[] prm = new SqlParameter[3];
            prm[lIdx++] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, vo.Id);
            // A null user sends a null Guid, so the procedure receives NULL for the user.
            prm[lIdx++] = createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, user == null ?(Guid?)null:user.Id);
            prm[lIdx++] = createSqlParameter("@KEY_0061", SqlDbType.NVarChar, 50, key);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Ratings_For_Owner", prm, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds != null && ds.Tables.Count >0 )
                return ds;
            return null;
        }
        /// <summary>
        /// Returns the procedure's DataSet for the owner, or null when there is no table; the
        /// result is not mapped to objects.
        /// </summary>
        public DataSet listDetailedForOwner(IValueObject vo)
        {
            SqlParameter[] prm = new SqlParameter[] { createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, vo.Id) };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_Show_in_detail_For_Owner", prm, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds != null && ds.Tables.Count >0 )
                return ds;
            return null;
        }

        /// <summary>
        /// Returns the raw history DataSet for the item's current value. item.Value and its Owner
        /// must be set, because their ids are read directly.
        /// </summary>
        public DataSet GetHistoryForItem(DynFldItemVO item)
        {
            var prms = new List<SqlParameter>();
            prms.Add(createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, item.Id));
            prms.Add(createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(item.Value.UserId)));
            prms.Add(createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, item.Value.Owner.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0065_DFVALUEHISTORY_get_history_for_dfitem", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return ds;
        }

        /// <summary>
        /// Looks up one stored value for an owner, with the profile given either by id or by name.
        /// The id takes precedence, and when both are missing only the owner is sent.
        /// </summary>
        public string FindValue(Guid? profileId, string profileName, Guid ownerId)
        {
            var prms = new List<SqlParameter>();
            if (profileId != null)
                prms.Add(createSqlParameter("@ID_0061", SqlDbType.UniqueIdentifier, profileId.Value));
            else if (!string.IsNullOrEmpty(profileName))
                prms.Add(createSqlParameter("@NAME_0061", SqlDbType.NVarChar, 250, profileName));
            prms.Add(createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, ownerId));
            // Uses a fixed 300-second timeout instead of COMMAND_TIMEOUT.
            Object result = SqlHelper.ExecuteScalar("proc_T0064_DFVALUE_getValue_forOwner", prms.ToArray(), CommandType.StoredProcedure, 300, false);
            // A null or DBNull scalar gives null; any other result is returned as its text.
            if (result != null && !(result is DBNull)) return result.ToString();
            else return null;
        }

        /// <summary>
        /// Loads owner values for a set of profile ids, each with its item filled from the same
        /// row.
        /// </summary>
        public List<DynFldItemVO.ItemValue> ListInstitutionValues(List<Guid> pItems)
        {
            var pItemsStr = new List<string>();
            if (pItems != null)
                foreach (var i in pItems) pItemsStr.Add(i.ToString());
            var prms = new List<SqlParameter>();
            // The ids are joined with semicolons, so two Guids g1 and g2 become "g1;g2"; a null
            // list sends an empty string.
            prms.Add(createSqlParameter("@ProfileIDList", SqlDbType.NVarChar, String.Join(";",pItemsStr.ToArray())));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_list_institution_AT", prms.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Returns an empty list rather than null when there is no DataSet or no table.
            if (ds == null || ds.Tables.Count == 0) return new List<DynFldItemVO.ItemValue>();

            var lResult = new List<DynFldItemVO.ItemValue>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldItemVO.ItemValue lItemValue = new DynFldItemVO.ItemValue();
                this.populateVO(lItemValue, dr);
                // The id-only item that the value's populateVO creates is filled from the same
                // row, so the row has to carry the item columns as well.
                if (lItemValue.DynFldItem != null)
                {
                    populateVO(lItemValue.DynFldItem, dr);
                }
                lResult.Add(lItemValue);
            }

            return lResult;
        }

        /// <summary>
        /// Loads every owner value of one item from the view with a parameterised text query
        /// instead of a stored procedure.
        /// </summary>
        public List<DynFldItemVO.ItemValue> ListValues(DynFldItemVO df)
        {
            var prms = new List<SqlParameter>();
            prms.Add(createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, df.Id));

            var ds = SqlHelper.ExecuteDataset("SELECT * FROM vw_T0064_DFVALUE dfv where dfv.ID_0061_DFITEM = @ID_0061_DFITEM", prms, CommandType.Text, COMMAND_TIMEOUT);
            var lResult = new List<DynFldItemVO.ItemValue>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldItemVO.ItemValue lItemValue = new DynFldItemVO.ItemValue();
                this.populateVO(lItemValue, dr);
                lResult.Add(lItemValue);
            }
            return lResult;
        }

        /// <summary>
        /// Loads history values for one item and gives each a PersonVO and an InstitutionVO filled
        /// from the same row, so every entry has both objects even when only one of them applies.
        /// </summary>
        public List<DynFldHistoryValueVO> ListValuesForItem(Guid itemId)
        {
            var prms = new List<SqlParameter>();
            prms.Add(createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, itemId));

            var ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_get_values_for_dfitem_with_history_AT", prms.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var lResult = new List<DynFldHistoryValueVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldHistoryValueVO lItemValue = new DynFldHistoryValueVO();
                // The other data-access objects read their own columns from the shared row; the
                // false flag means no base fields are loaded for the person or the institution.
                DynFldHistoryValueDO.Instance.populateVO(lItemValue, dr);
                var lPerson = new PersonVO();
                PersonDO.Instance.populateVO(lPerson, dr, false);
                var lInst = new InstitutionVO();
                InstitutionDO.Instance.populateVO(lInst, dr, false);
                lItemValue.Person = lPerson;
                lItemValue.Institution = lInst;
                lResult.Add(lItemValue);
            }
            return lResult;
        }

        /// <summary>
        /// Returns the owner's values keyed by item key. DBNull values become empty strings through
        /// ToString.
        /// </summary>
        public Dictionary<string, string> ListValuesForOwner(Guid ownerId)
        {
            var lResult = new Dictionary<string, string>();

            SqlParameter prms = createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, ownerId);
            var ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_getOwnerValues", new SqlParameter[] { prms }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Dictionary.Add throws ArgumentException if two rows have the same KEY_0061.
                lResult.Add(dr["KEY_0061"].ToString(), dr["VALUE_0064"].ToString());
            }

            return lResult;
        }

        /// <summary>
        /// Stores the outcome of a scheduled run: last run time, status text, next run time and the
        /// user that ran it.
        /// </summary>
        public void SaveLastRun(Guid id, DateTime lastRun, string status, DateTime nextRun, string runUser)
        {
            var prms = new List<SqlParameter>();
            prms.Add(createSqlParameter("@ID_0061", SqlDbType.UniqueIdentifier, id));
            // The last run goes through getParameterValue, while the next run is sent as the raw
            // DateTime.
            prms.Add(createSqlParameter("@LASTRUN_0061", SqlDbType.DateTime, getParameterValue(lastRun)));
            prms.Add(createSqlParameter("@LASTRUNSTATUS_0061", SqlDbType.NVarChar, 500, status));            
            prms.Add(createSqlParameter("@NEXTRUN_0061", SqlDbType.DateTime, nextRun));

            prms.Add(createSqlParameter("@CHANGEUSER_0061", SqlDbType.NVarChar, 50, runUser));
            SqlHelper.ExecuteNonQuery("proc_T0061_DFITEM_lastRun", prms, CommandType.StoredProcedure,COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Lazy iterator over the items the scheduled procedure returns; the query runs when
        /// enumeration starts and again on each new enumeration.
        /// </summary>
        public IEnumerable<DynFldItemVO> ListScheduled()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0061_DFITEM_scheduled", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (var row in ds.Tables[0].Rows)
            {
                DynFldItemVO result = new DynFldItemVO();
                populateVO(result, (DataRow)row);
                yield return result;
            }
        }
    }
}
