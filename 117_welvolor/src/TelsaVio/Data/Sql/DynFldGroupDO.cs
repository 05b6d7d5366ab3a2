/*
 * Reads dynamic field groups from stored procedures into DynFldGroupVO objects and writes them
 * back, through one lazily created shared instance. Each read method runs a procedure through
 * SqlHelper and passes every row to a populateVO overload. That overload maps columns by name and
 * hands the ATTRIBS XML to parseAttributes, while save and SyncSave rebuild that XML with
 * composeAttributes. getLinkBeKeyFromOwner turns an owner object into the link key that filters
 * the listing procedures. The access-checked reads wrap groups in AccessListItem with a RightVO,
 * and GetTree links those items into a sorted hierarchy of root groups, subgroups and items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using Seltevan.Common.Utils;
using System.Xml;
using System.Drawing;
using System.Reflection;
using Serilog;
using System.Linq;


namespace TelsaVio.Data.Sql

{

    public class DynFldGroupDO : BaseDO
    {
        /// <summary>
        /// Logger tagged with this class's type; it is used only when the attribute XML of a group
        /// cannot be parsed.
        /// </summary>
        private static readonly ILogger log = Serilog.Log.ForContext(MethodBase.GetCurrentMethod().DeclaringType);

        #region Singleton
        /// <summary>
        /// Holds the single instance; it stays null until Instance is first read.
        /// </summary>
        private static DynFldGroupDO _instance = null;

        /// <summary>
        /// Private so that callers can only reach the class through Instance.
        /// </summary>
        private DynFldGroupDO()
        {
        }

        public static DynFldGroupDO Instance
        {
            get
            {
                // Built on the first read of Instance; every later read returns that same object.
                if (_instance == null)
                {
                    _instance = new DynFldGroupDO();
                }
                return _instance;
            }
        }
        #endregion


        /// <summary>
        /// Leaves out the base value-object fields, so after this call IsLoaded is always false,
        /// even when the row held data.
        /// </summary>
        public void populateVO(DynFldGroupVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }



        /// <summary>
        /// Walks every column of the row's table and matches it by name, so column order does not
        /// matter and unknown columns are ignored. DBNull cells are skipped, so the VO keeps
        /// whatever value it already had for them. When populateBaseVO is true, each non-null
        /// column is also offered to populateBaseValueObject before the switch runs. IsLoaded
        /// finally records that flag rather than whether any column matched.
        /// </summary>
        public void populateVO(DynFldGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }
                switch (dc.ColumnName)
                {
                    case "ID_0060":
                        // Direct unboxing, so the column must hold a Guid; any other type throws
                        // InvalidCastException.
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "NAME_0060":
                        vo.Caption = dr[dc].ToString();
                        break;
                    case "KEY_0060":
                        vo.Key = dr[dc].ToString();
                        break;
                    case "IDNO1_0060":
                        vo.IdNo1 = dr[dc].ToString();
                        break;
                    case "SORDER_0060":
                        // Goes through the string form, so a value that is not an integer throws
                        // FormatException and stops population partway through the row.
                        vo.SortOrder = int.Parse(dr[dc].ToString());
                        break;
                    case "ATTRIBS_0060":
                        // The XML text fills Format and Text on the group; parseAttributes logs
                        // malformed XML itself instead of throwing.
                        parseAttributes(dr[dc].ToString(), vo);
                        break;
                    case "LEVEL_0060":
                        // Unboxing needs an exact Int32; a smallint or bigint column would throw
                        // InvalidCastException here.
                        vo.Level = (int)dr[dc];
                        break;
                    case "VALIDFROM_0060":
                        // Converted through the string form with DateTime.Parse, which uses the
                        // current culture's date rules.
                        vo.ValidFrom = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                        break;
                    case "VALIDTO_0060":
                        vo.ValidTo = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                        break;
                    case "ID_0060_PARENT":
                        // Builds the parent from just its id, and no other parent columns are read
                        // here. GetTree later matches on ParentGroup.Id and swaps in the fully
                        // loaded parent object.
                        vo.ParentGroup = new DynFldGroupVO((Guid)dr[dc]);
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Uses the same column mapping as populateVO but writes the group columns into vo.Group,
        /// so vo.Group must already exist when this is called. It also reads LINKBEKEY_0062 into
        /// the link itself and FLAG_0060 into the group's Flag.
        /// </summary>
        public void populateVOWithGroupLink(DynFldGrouplinkVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }
                switch (dc.ColumnName)
                {
                    case "ID_0060":
                        vo.Group.Id = (Guid)dr[dc];
                        break;
                    case "NAME_0060":
                        vo.Group.Caption = dr[dc].ToString();
                        break;
                    case "KEY_0060":
                        vo.Group.Key = dr[dc].ToString();
                        break;
                    case "IDNO1_0060":
                        vo.Group.IdNo1 = dr[dc].ToString();
                        break;
                    case "SORDER_0060":
                        vo.Group.SortOrder = int.Parse(dr[dc].ToString());
                        break;
                    case "ATTRIBS_0060":
                        parseAttributes(dr[dc].ToString(), vo.Group);
                        break;
                    case "LEVEL_0060":
                        vo.Group.Level = (int)dr[dc];
                        break;
                    case "VALIDFROM_0060":
                        vo.Group.ValidFrom = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                        break;
                    case "VALIDTO_0060":
                        vo.Group.ValidTo = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                        break;
                    case "ID_0060_PARENT":
                        vo.Group.ParentGroup = new DynFldGroupVO((Guid)dr[dc]);
                        break;
                    case "LINKBEKEY_0062":
                        vo.LinkBEKey = dr[dc].ToString();
                        break;
                    case "FLAG_0060":
                        vo.Group.Flag = dr[dc].ToString();
                        break;
                }
            }
            vo.IsLoaded = populateBaseVO;
        }


        public void populateVO(DynFldGroupVO.AccessListItem vo, DataRow dr, RightVO pDefaultRight)
        {
            // Base fields are loaded here (populateBaseVO is true), so every access item ends with
            // IsLoaded set to true.
            populateVO(vo, dr, true);
            // Looks for RIGHT_0066 by name. A null cell gives pDefaultRight and a value is wrapped
            // in a new RightVO. If the column is absent, Right keeps whatever the item was created
            // with, and listWithAccessCheck dereferences it right after.
            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                if (dr.Table.Columns[i].ColumnName == "RIGHT_0066")
                {
                    vo.Right = dr[i].Equals(DBNull.Value) ? pDefaultRight : new RightVO((int)dr[i]);
                }
            }
        }




        #region Basic DB operations

        /// <summary>
        /// Gets data from database and populates the DynFldGroupVO.
        /// </summary>
        /// <param name="vo">The Value object with the Id of the record to return. 
        /// The Value object is populated with the other fields of the record if it exists in the database. If not, it is left unchanged.</param>
        /// <returns>True if there is record with the specified Id in the database, false if there is no match.</returns>
        public bool find(DynFldGroupVO vo)
        {
            // Only the first returned row is used. When no row comes back, vo is left untouched
            // and false is returned; on success IsLoaded is still false because base fields are
            // not loaded.
            SqlParameter[] param = new SqlParameter[1];
            param[0] = SqlHelper.createSqlParameter("@ID_0060", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_find", param, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Same as find(...) but finds also deactivated (deleted) records
        /// </summary>
        public bool findIncludingDeactivated(DynFldGroupVO vo)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = SqlHelper.createSqlParameter("@ID_0060", SqlDbType.UniqueIdentifier, vo.Id);
            // Same flow as find; only the procedure differs, which also returns deactivated
            // records.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_find_including_deactivated", param, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Updates the given record into the database.
        /// </summary>
        /// <param name="pVO">The record to update</param>
        /// <param name="pChangeUser">User doing the update, will be recorded as ChangeUser in database</param>
        /// <returns>True if the operation is successful</returns>
        public bool save(DynFldGroupVO pVO, UserVO pChangeUser)
        {
            // Built first because its length sizes the NText parameter below.
            String attribs = composeAttributes(pVO);
            int i = 0;
            SqlParameter[] param = new SqlParameter[10];
            // Declared InputOutput so that whatever the procedure leaves in @ID_0060 is copied
            // back into pVO.Id after the call; callers read the stored id from the VO.
            param[i++] = SqlHelper.createSqlParameter("@ID_0060", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0060_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ParentGroup));
            param[i++] = SqlHelper.createSqlParameter("@NAME_0060", SqlDbType.NVarChar, 250, pVO.Caption);
            param[i++] = SqlHelper.createSqlParameter("@KEY_0060", SqlDbType.NVarChar, 20, pVO.Key);
            param[i++] = SqlHelper.createSqlParameter("@ATTRIBS_0060", SqlDbType.NText, attribs.Length, attribs);
            param[i++] = SqlHelper.createSqlParameter("@IDNO1_0060", SqlDbType.NVarChar, 20, pVO.IdNo1);
            param[i++] = SqlHelper.createSqlParameter("@LEVEL_0060", SqlDbType.Int, pVO.Level);
            param[i++] = SqlHelper.createSqlParameter("@VALIDFROM_0060", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            param[i++] = SqlHelper.createSqlParameter("@VALIDTO_0060", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            // An empty login name is sent as null. pChangeUser and its LoginName must not be null,
            // or Equals throws NullReferenceException.
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            // The affected-row count is not checked; the method returns true whenever the call
            // does not throw.
            i = SqlHelper.ExecuteNonQuery("proc_T0060_DFGROUP_save", param, CommandType.StoredProcedure);
            pVO.Id = (Guid)param[0].Value;
            return true;
        }


        /// <summary>
        /// Special overload used only in SyncProcessor
        /// </summary>
        public bool SyncSave(DynFldGroupVO pVO)
        {
            // Unlike save, this passes the audit dates, users, flag and origin stored on the VO
            // itself instead of the current user, and it calls a separate sync procedure.
            string attribs = composeAttributes(pVO);
            int i = 0;
            SqlParameter[] param = new SqlParameter[25];
            param[i++] = SqlHelper.createSqlParameter("@ID_0060", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0060_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ParentGroup));
            param[i++] = SqlHelper.createSqlParameter("@NAME_0060", SqlDbType.NVarChar, 250, pVO.Caption);
            param[i++] = SqlHelper.createSqlParameter("@KEY_0060", SqlDbType.NVarChar, 20, pVO.Key);
            param[i++] = SqlHelper.createSqlParameter("@ATTRIBS_0060", SqlDbType.NText, attribs.Length, attribs);
            param[i++] = SqlHelper.createSqlParameter("@IDNO1_0060", SqlDbType.NVarChar, 20, pVO.IdNo1);
            param[i++] = SqlHelper.createSqlParameter("@LEVEL_0060", SqlDbType.Int, pVO.Level);
            param[i++] = SqlHelper.createSqlParameter("@VALIDFROM_0060", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            param[i++] = SqlHelper.createSqlParameter("@VALIDTO_0060", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            param[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            param[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            param[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // The VO converts its own Origin value into the single character the procedure
            // expects.
            param[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));

            i = SqlHelper.ExecuteNonQuery("proc_T0060_DFGROUP_save_sync", param, CommandType.StoredProcedure);
            pVO.Id = (Guid)param[0].Value;
            return true;
        }

        /// <summary>
        /// Fills a fresh VO with base fields included, so that the audit values needed by
        /// SyncSave(DynFldGroupVO) are present, then delegates to it.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                DynFldGroupVO dynFld = new DynFldGroupVO();
                this.populateVO(dynFld, pData, true);
                return this.SyncSave(dynFld);
            }
            catch (Exception ex)
            {
                // Attaches the failing row under "Params" for later diagnostics; the bare throw
                // keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }




        /// <summary>
        /// Soft deletes the dynamic fields group
        /// </summary>
        /// <param name="pVO">The group to delete</param>
        /// <param name="pChangeUser">User who does the delete, it will be recorded as the ChangeUser in DB</param>
        /// <returns>True if the operation is successful</returns>
        public bool delete(DynFldGroupVO pVO, UserVO pChangeUser)
        {
            // Needs only the id and the acting user; the record's other fields are not sent.
            int i = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[i++] = SqlHelper.createSqlParameter("@ID_0060", SqlDbType.UniqueIdentifier, pVO.Id);
            // Empty login names become null here as in save, with the same requirement that
            // LoginName is not null.
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            i = SqlHelper.ExecuteNonQuery("proc_T0060_DFGROUP_delete", param, CommandType.StoredProcedure);
            return true;
        }


        /// <summary>
        /// Used for exporting of data;
        /// </summary>
        public DataSet ListWithItems(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated)
        {
            // The nullable filters go to SqlHelper unchanged, so the procedure decides what a
            // missing date, org unit or link key means.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, pHideDeactivated));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnitID));
            parameters.Add(SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, pLinkBEKey));
            parameters.Add(SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, dateFrom));
            parameters.Add(SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, dateTo));
            return SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_with_items_AT", parameters.ToArray(), CommandType.StoredProcedure);
        }


        /// <summary>
        /// Used for exporting of data;
        /// </summary>
        public DataSet ListWithItemsFilter(DateTime? dateFrom, DateTime? dateTo, string pLinkBEKey, Guid? pOrgUnitID, bool pHideDeactivated, string filter)
        {
            // Same parameters as ListWithItems plus the item filter text, which is sent to a
            // separate filtered procedure.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, pHideDeactivated));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnitID));
            parameters.Add(SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, pLinkBEKey));
            parameters.Add(SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, dateFrom));
            parameters.Add(SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, dateTo));
            parameters.Add(SqlHelper.createSqlParameter("@ITEM_FILTER", SqlDbType.NVarChar, filter));
            return SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_with_items_AT_filtered", parameters.ToArray(), CommandType.StoredProcedure);
        }


        /// <summary>
        /// List the dynamic field items that are used in sales discount filters;
        /// </summary>
        public DataSet ListItemsUsedInSalesDiscounts()
        {
            // Takes no parameters, so null is passed in place of a parameter array.
            return SqlHelper.ExecuteDataset("proc_T0061_DFITEM_list_used_in_sales_discounts", null, CommandType.StoredProcedure);
        }


        /// <summary>
        /// List the dynamic field groups that are used in sales discount filters;
        /// </summary>
        public DataSet ListGroupsUsedInSalesDiscounts()
        {
            return SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_used_in_sales_discounts", null, CommandType.StoredProcedure);
        }



        #endregion Basic DB operations

        /// <summary>
        /// Shared by the public list overload. Groups are keyed by id so that item rows from the
        /// second result table can be attached to the right group. A duplicate group id in the
        /// first table would make groups.Add throw ArgumentException. The result comes from the
        /// dictionary's values, not from an explicit sort.
        /// </summary>
        private List<DynFldGroupVO> list(object pOwnerVO, Guid? pParentGroupId = null, bool pDontFilterByParentGroup = true, int pLevel = -1, bool pWithChildrenOnly = false, bool loadItems = false, bool loadValues = false)
        {
            Dictionary<Guid, DynFldGroupVO> groups = new Dictionary<Guid, DynFldGroupVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // pOwnerVO must be null or an IValueObject, or the cast throws InvalidCastException; a
            // null owner sends a null link key.
            parameters.Add(SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, 20, getLinkBeKeyFromOwner((IValueObject)pOwnerVO)));
            // A negative level disables the filter: -1 is sent as null, while 2 is sent as 2.
            parameters.Add(SqlHelper.createSqlParameter("@LEVEL_0060", SqlDbType.Int, pLevel < 0 ? null : pLevel));
            // When pDontFilterByParentGroup is true, pParentGroupId is ignored and null is sent.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0060_PARENT", SqlDbType.UniqueIdentifier, pDontFilterByParentGroup ? null : (object)pParentGroupId));
            parameters.Add(SqlHelper.createSqlParameter("@WithChildrenOnly", SqlDbType.Bit, pWithChildrenOnly));
            parameters.Add(SqlHelper.createSqlParameter("@LoadItems", SqlDbType.Bit, loadItems));
            if (loadValues)
            {
                // The owner id is sent only when values are requested, so the procedure receives
                // this parameter only in that case.
                parameters.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pOwnerVO)));
            }

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_for_LINKBEKEY", parameters, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldGroupVO vo = new DynFldGroupVO();
                populateVO(vo, dr);
                // True when the owner is a PersonVO or derives from it.
                vo.IsPersonGroup = pOwnerVO is PersonVO;
                // Every group starts with an empty item list, so callers get an empty list rather
                // than null when no items are loaded.
                vo.Items = new List<DynFldItemVO>();
                groups.Add(vo.Id, vo);
            }


            if (loadItems)
            {
                // Reads the second result table, which is expected only when loadItems was sent to
                // the procedure.
                foreach (DataRow drItem in ds.Tables[1].Rows)
                {
                    var item = new DynFldItemVO();
                    DynFldItemDO.Instance.populateVO(item, drItem);
                    // Items whose group id is not among the loaded groups are dropped. Matched
                    // items get the shared group instance, so the item and the group refer to each
                    // other.
                    if (groups.ContainsKey(item.Group.Id))
                    {
                        DynFldGroupVO group = groups[item.Group.Id];
                        item.Group = group;
                        group.Items.Add(item);
                    }
                }
            }
            return groups.Values.ToList();
        }


        public List<DynFldGroupVO> list(object pOwnerVO, bool loadItems, bool loadValues)
        {
            // Guid.Empty is never used because pDontFilterByParentGroup is true. A level of -1
            // turns off level filtering, so all groups for the owner's link key are returned.
            return this.list(pOwnerVO, Guid.Empty, true, -1, false, loadItems, loadValues);
        }

        public List<DynFldGroupVO.AccessListItem> listWithAccessCheck(IValueObject pOwnerVO, Guid pAccessObjectId, Guid pParentGroupId, bool pDontFilterByParentGroup, int pLevel, bool pWithSubGroupsOnly, bool pWithItemsOnly, RightVO.Rights pRequiredRight, RightVO pDefaultRight)
        {
            // Keeps the date validity rules active by passing false for pOverrideDateValidity.
            return this.listWithAccessCheck(pOwnerVO, pAccessObjectId, pParentGroupId, pDontFilterByParentGroup, pLevel, pWithSubGroupsOnly, pWithItemsOnly, pRequiredRight, pDefaultRight, false);
        }


        /// <summary>
        /// List the DynFldGroupVOs from the database, only subgroups from the selected group
        /// </summary>
        /// <param name="pParentGroupId">Id of the group, whose subgroups are listed</param>
        /// <param name="pDontFilterByParentGroup">If set, the pParentGroupId is irelevant</param>
        /// <param name="pLevel">Level, if greater than zero it filters the groups that are on specified level</param>
        /// <param name="pWithSubGroupsOnly">If set returns only the groups that have at least one subgroup</param>
        /// <param name="pWithItemsOnly">If set return only the groups that have at least one DynFldItemVO in it</param>
        /// <returns>List with DynFldGroupVOs</returns> 
        public List<DynFldGroupVO.AccessListItem> listWithAccessCheck(IValueObject pOwnerVO, Guid pAccessObjectId, Guid pParentGroupId, bool pDontFilterByParentGroup, int pLevel, bool pWithSubGroupsOnly, bool pWithItemsOnly, RightVO.Rights pRequiredRight, RightVO pDefaultRight, bool pOverrideDateValidity)
        {
            // Rights are filtered after the query: each row is populated with pDefaultRight as a
            // fallback and kept only if its right includes pRequiredRight.
            List<DynFldGroupVO.AccessListItem> list = new List<DynFldGroupVO.AccessListItem>();
            SqlParameter[] myParam = new SqlParameter[7];
            myParam[0] = SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, 20, getParameterValue(getLinkBeKeyFromOwner(pOwnerVO)));
            myParam[1] = SqlHelper.createSqlParameter("@ACCESS_OBJECT_ID", SqlDbType.UniqueIdentifier, getParameterValue(pAccessObjectId));
            // Unlike the private list method, pLevel is sent unchanged, including negative values.
            myParam[2] = SqlHelper.createSqlParameter("@LEVEL_0060", SqlDbType.Int, pLevel);
            // When pDontFilterByParentGroup is true, the parent id is replaced by null.
            myParam[3] = SqlHelper.createSqlParameter("@ID_0060_PARENT", SqlDbType.UniqueIdentifier, pDontFilterByParentGroup ? null : pParentGroupId);
            myParam[4] = SqlHelper.createSqlParameter("@WithSubGroupsOnly", SqlDbType.Bit, pWithSubGroupsOnly);
            myParam[5] = SqlHelper.createSqlParameter("@WithItemsOnly", SqlDbType.Bit, pWithItemsOnly);
            myParam[6] = SqlHelper.createSqlParameter("@OverrideDateValidity", SqlDbType.Bit, pOverrideDateValidity);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_filtered", myParam, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldGroupVO.AccessListItem vo = new DynFldGroupVO.AccessListItem();
                populateVO(vo, dr, pDefaultRight);
                if (vo.Right.HasRight(pRequiredRight))
                {
                    list.Add(vo);
                }
            }
            return list;
        }



        private string getLinkBeKeyFromOwner(IValueObject pOwnerVO)
        {
            // Matching uses the exact runtime type, so a subclass of InstitutionVO, for example,
            // does not map to "INSTITUTION" and falls through to the empty string. A ContractVO
            // maps to "CONTRACT".
            if (pOwnerVO == null)
            {
                // null here is different from the empty string returned for types not listed
                // below.
                return null;// null = no linkbekey, check for dfg that aren't linked to any item
            }
            else if (pOwnerVO.GetType() == typeof(PersonVO) || pOwnerVO.GetType() == typeof(TelsaVio.Core.Values.CombinedVOs.PersonWithDetailsCVO))
            {
                return "PERSON";
            }
            else if (pOwnerVO.GetType() == typeof(InstitutionVO))
            {
                return "INSTITUTION";
            }
            else if (pOwnerVO.GetType() == typeof(InstitutionUnitVO))
            {
                return "INSTUNIT";
            }
            else if (pOwnerVO.GetType() == typeof(TelsaVio.Core.Values.Finance.Contract.ContractVO))
            {
                return "CONTRACT";
            }
            return "";
        }


        #region Attributes handling

        private void parseAttributes(string pXmlText, DynFldGroupVO pGroup)
        {
            // Blank or whitespace-only text leaves the group unchanged.
            if (pXmlText.Trim().Equals(""))
            {
                return;
            }
            XmlDocument document = new XmlDocument();
            // The expected shape is a root data element with a format child carrying the style
            // attributes, an optional descr subnode, and an optional image element holding base64
            // text. Any error, including a missing data or format node, is logged in the catch
            // below; fields set before the failure keep their new values.
            try
            {
                document.LoadXml(pXmlText);
                XmlNode dataNode = document.SelectSingleNode("/data");
                XmlNode format = dataNode.SelectSingleNode("format");
                pGroup.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(format, "italic");
                pGroup.Format.Bold = XmlHelper.getNodeYesNoAttributeValue(format, "bold");
                pGroup.Format.Underline = XmlHelper.getNodeYesNoAttributeValue(format, "underline");
                pGroup.Format.FontSizeDifference = XmlHelper.getNodeIntAttributeValue(format, "fontsizediff");
                // Each colour has its own try, so a missing or unreadable colour falls back to
                // Color.Empty without stopping the rest of the parsing.
                try
                {
                    pGroup.Format.ForeColor = System.Drawing.ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(format, "forecolor"));
                }
                catch
                {
                    pGroup.Format.ForeColor = Color.Empty;
                }
                try
                {
                    pGroup.Format.BackColor = System.Drawing.ColorTranslator.FromHtml(XmlHelper.getNodeStringAttributeValue(format, "backcolor"));
                }
                catch
                {
                    pGroup.Format.BackColor = Color.Empty;
                }
                pGroup.Format.Italic = XmlHelper.getNodeYesNoAttributeValue(format, "italic");
                pGroup.Text = XmlHelper.getNodeSubNodeValue(dataNode, "descr");
                format = dataNode.SelectSingleNode("image");
                // The icon is decoded only when an image node exists and its size attribute is
                // greater than zero; its text content is base64-decoded into bytes.
                if (format != null && XmlHelper.getNodeIntAttributeValue(format, "size") > 0)
                {
                    pGroup.Format.Icon = Convert.FromBase64String(XmlHelper.getNodeValue(format));
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "Error parsing ATTRIB for DFGROUP (name: {0}, id: {1})\nXml: {2}", pGroup.Caption, pGroup.Id, pXmlText);
            }
        }


        /// <summary>
        /// Does the reverse of parseAttributes. Values left at their defaults are not written:
        /// false flags, a zero size difference, Color.Empty and empty text. A group with no
        /// formatting therefore produces just the data element holding an empty format element.
        /// </summary>
        private string composeAttributes(DynFldGroupVO pGroup)
        {
            XmlDocument doc = new XmlDocument();

            XmlNode dataNode = doc.CreateElement("data");
            doc.AppendChild(dataNode);

            XmlNode formatNode = doc.CreateElement("format");
            dataNode.AppendChild(formatNode);

            if (pGroup.Format.Italic)
            {
                XmlHelper.setNodeAttribute(formatNode, "italic", pGroup.Format.Italic);
            }
            if (pGroup.Format.Underline)
            {
                XmlHelper.setNodeAttribute(formatNode, "underline", pGroup.Format.Underline);
            }
            if (pGroup.Format.Bold)
            {
                XmlHelper.setNodeAttribute(formatNode, "bold", pGroup.Format.Bold);
            }
            if (pGroup.Format.FontSizeDifference != 0)
            {
                XmlHelper.setNodeAttribute(formatNode, "fontsizediff", pGroup.Format.FontSizeDifference);
            }
            if (!pGroup.Format.ForeColor.Equals(Color.Empty))
            {
                XmlHelper.setNodeAttribute(formatNode, "forecolor", ColorTranslator.ToHtml(pGroup.Format.ForeColor));
            }
            if (!pGroup.Format.BackColor.Equals(Color.Empty))
            {
                XmlHelper.setNodeAttribute(formatNode, "backcolor", ColorTranslator.ToHtml(pGroup.Format.BackColor));
            }
            // pGroup.Text must not be null, because Equals is called on it.
            if (!pGroup.Text.Equals(""))
            {
                XmlHelper.setNodeSubNodeCDataValue(dataNode, "descr", pGroup.Text);
            }
            // The size attribute holds the byte length. For example, a 3-byte icon gives size 3
            // and 4 characters of base64 text.
            if (pGroup.Format.Icon != null)
            {
                formatNode = doc.CreateElement("image");
                XmlHelper.setNodeAttribute(formatNode, "size", pGroup.Format.Icon.Length);
                dataNode.AppendChild(formatNode);
                XmlHelper.setNodeSubNodeCDataValue(dataNode, "image", Convert.ToBase64String(pGroup.Format.Icon));
            }


            // No XML declaration is added, so the string starts directly at the data element.
            return doc.InnerXml;
        }
        #endregion

        /// <summary>
        /// Several groups may share a key, so all matching rows are returned in the order the
        /// procedure gives them.
        /// </summary>
        public List<DynFldGroupVO> FindByKey(string key)
        {
            SqlParameter p1 = SqlHelper.createSqlParameter("@KEY_0060", SqlDbType.NVarChar, 20, key);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_find_by_key", new SqlParameter[] { p1 }, CommandType.StoredProcedure);
            // Returns null rather than an empty list when nothing is found, so callers must check
            // for null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            List<DynFldGroupVO> list = new List<DynFldGroupVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldGroupVO vo = new DynFldGroupVO();
                populateVO(vo, dr);
                list.Add(vo);
            }

            return list;

        }

        /// <summary>
        /// Method returns and returns the rights that user has for the DynFldGroup
        /// </summary>
        /// <param name="orgUnitVO">User with which will be checked does he have rights for the given group</param>
        /// <param name="dynFldGroupVO">DynFldGroup for which is checked does the user possess any of the rights</param>
        public RightVO.Rights GetRightsForGroup(OrgUnitVO orgUnitVO, DynFldGroupVO dynFldGroupVO)
        {
            SqlParameter[] @params = new SqlParameter[2];
            @params[0] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(orgUnitVO));
            @params[1] = SqlHelper.createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, getParameterValue(dynFldGroupVO));
            // Returns a single value, not a result set, for the pair of org unit and group.
            object result = SqlHelper.ExecuteScalar("proc_T0060_DFGROUP_get_rights", @params, CommandType.StoredProcedure);

            // Both a missing result and a database NULL mean no rights.
            if (result == null || result.GetType().Equals(typeof(DBNull)))
            {
                return RightVO.Rights.None;
            }
            else
            {
                // The boxed value is unboxed straight into the enum, so the procedure must return
                // the enum's underlying integer type.
                return (RightVO.Rights)result;
            }
        }


        /// <summary>
        /// Method returns groups and items that the user has rights to see.
        /// </summary>
        /// <param name="user">User that want to see the tree</param>
        /// <returns>List of root groups with all subgroups and items that can access</returns>
        public List<DynFldGroupVO.AccessListItem> GetTree(UserVO user, IValueObject linkBeType)
        {
            // The first table holds groups and the second holds items; any other number of tables
            // gives an empty list. Groups are loaded with Rights.None as the fallback right.
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user)));
            parameters.Add(SqlHelper.createSqlParameter("@LINKBEKEY_0062", SqlDbType.NVarChar, 20, getLinkBeKeyFromOwner(linkBeType)));

            var result = SqlHelper.ExecuteDataset("proc_T0060_DFGROUP_list_tree", parameters, CommandType.StoredProcedure);
            if (result == null || result.Tables.Count != 2)
            {
                return new List<DynFldGroupVO.AccessListItem>();
            }

            var groups = new Dictionary<Guid, DynFldGroupVO.AccessListItem>();

            foreach (DataRow row in result.Tables[0].Rows)
            {
                var group = new DynFldGroupVO.AccessListItem();
                this.populateVO(group, row, new RightVO(RightVO.Rights.None));
                group.IsPersonGroup = linkBeType is PersonVO;

                // If the same group id comes back more than once, the first row is kept and later
                // ones are ignored.
                if (!groups.ContainsKey(group.Id))
                {
                    group.SubGroups = new List<DynFldGroupVO.AccessListItem>();
                    // Both lists are set here, so SortGroups and the linking steps below never
                    // meet null lists on these groups.
                    group.Items = new List<DynFldItemVO>();

                    groups.Add(group.Id, group);
                }
            }

            foreach (DataRow row in result.Tables[1].Rows)
            {
                var item = new DynFldItemVO();
                DynFldItemDO.Instance.populateVO(item, row);

                // Items are attached only when their group was returned; the item's Group stub is
                // replaced by the shared instance.
                if (groups.ContainsKey(item.Group.Id))
                {
                    item.Group = groups[item.Group.Id];
                    groups[item.Group.Id].Items.Add(item);
                }
            }

            // Links each group under its parent when the parent is in the set, then swaps the
            // parent stub for the loaded object. For example, A (no parent), B (parent A) and C
            // (parent B) give A.SubGroups containing B and B.SubGroups containing C.
            foreach (var pair in groups.Where(g => g.Value.ParentGroup != null && groups.ContainsKey(g.Value.ParentGroup.Id)).Select(g => g.Value))
            {
                groups[pair.ParentGroup.Id].SubGroups.Add(pair);
                pair.ParentGroup = groups[pair.ParentGroup.Id];
            }

            // Only groups with no parent become roots. A group whose parent was not returned keeps
            // its parent stub, so it is neither attached nor listed as a root.
            var output = groups.Where(g => g.Value.ParentGroup == null).Select(g => g.Value).ToList();
            SortGroups(output);

            return output;
        }

        /// <summary>
        /// Sorts by SortOrder at every level of the tree, recursing into subgroups and sorting each
        /// group's items as well. List.Sort is not stable, so entries with equal SortOrder have no
        /// guaranteed relative order. A null list ends the recursion for that branch.
        /// </summary>
        private static void SortGroups(List<DynFldGroupVO.AccessListItem> groups)
        {
            if (groups == null)
            {
                return;
            }

            groups.Sort((DynFldGroupVO.AccessListItem a, DynFldGroupVO.AccessListItem b) => a.SortOrder.CompareTo(b.SortOrder));
            foreach (var group in groups)
            {
                if (group.Items != null)
                {
                    group.Items.Sort((DynFldItemVO a, DynFldItemVO b) => a.SortOrder.CompareTo(b.SortOrder));
                }
                SortGroups(group.SubGroups);
            }
        }
    }
}
