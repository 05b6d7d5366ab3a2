/*
 * Maps SQL Server stored-procedure results for activity types onto value objects: their details,
 * role assignments and detail translations. It also writes activity type details back through a
 * sync procedure. The find, list and query methods run a procedure through SqlHelper and pass each
 * returned DataRow to the matching populateVO overload. populateVO copies only non-null columns
 * whose names it recognises. SyncSave and the PERCENTAGE_DURATION_LIST_0205 case of populateVO
 * must agree on the stored list format. GetVisibleActivityTypesInPlanner changes the detail
 * objects of the activity types the caller passes in, rather than building new ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql;

public class ActivityTypeDO : BaseDO
{
    /// <summary>
    /// Backing field for Instance; it stays null until the getter first runs or a value is set.
    /// </summary>
    private static ActivityTypeDO? _instance;

    public ActivityTypeDO()
    {
    }

    /// <summary>
    /// Lazily created shared instance. The setter replaces the object that every later Instance
    /// call returns.
    /// </summary>
    public static ActivityTypeDO Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ActivityTypeDO();
            }

            return _instance;
        }
        set => _instance = value;
    }

    /// <summary>
    /// Same as the three-argument overload with populateBaseVO false, so the base value object
    /// columns are left untouched.
    /// </summary>
    public void populateVO(ActivityTypeDetailVO vo, DataRow dr)
    {
        populateVO(vo, dr, false);
    }
    
    /// <summary>
    /// Each non-DBNull column is matched by name, and columns not named in the switch are ignored.
    /// Null columns are skipped, so the VO keeps whatever value it already had for them.
    /// </summary>
    public void populateVO(ActivityTypeDetailVO vo, DataRow dr, bool populateBaseVO)
    {

        // IsLoaded ends true only if the row had a non-null ID_0205 column. A row without it
        // leaves the VO marked as not loaded even when other fields were filled.
        vo.IsLoaded = false;

        foreach (DataColumn column in dr.Table.Columns)
        {
            if (dr[column] != DBNull.Value)
            {
                if (populateBaseVO)
                {
                    // Runs for every non-null column before the switch, so the base handler sees
                    // all columns, including ones this method also maps.
                    populateBaseValueObject(vo, column, dr);
                }

                switch (column.ColumnName)
                {
                    case "ID_0205":
                        vo.Id = (Guid) dr[column];
                        vo.IsLoaded = true;
                        break;

                    case "ID_0023_ACTIVITYTYPE":
                        vo.ActivityType = (Guid) dr[column];
                        break;

                    case "SHORTCUT_0205":
                        vo.Shortcut = (string) dr[column];
                        break;

                    case "ACTIVITYGROUPKEY_0205":
                        vo.ActivityGroupKey = (string) dr[column];
                        break;

                    case "CANHAVE_CR_0205":
                        vo.CanHaveContactReport = getBooleanValue(dr[column]);
                        break;

                    case "ALLOWMULTIPLE_CR_0205":
                        vo.AllowMultipleContactReport = getBooleanValue(dr[column]);
                        break;

                    case "SMALLICON_0205":
                    {
                        try
                        {
                            // The raw bytes are stored before decoding is tried. If the Bitmap
                            // constructor throws, the catch keeps SmallIconBytes set and leaves
                            // SmallIcon unchanged. If the column is not a byte array, the "as"
                            // yields null and the cast on the next line throws into the same
                            // catch.
                            vo.SmallIconBytes = dr[column] as byte[];

                            var icon = (byte[]) dr[column];
                            var stream = new MemoryStream();
                            stream.Write(icon, 0, icon.Length);

                            vo.SmallIcon = new System.Drawing.Bitmap(stream);
                        }
                        catch
                        {
                        }

                        break;
                    }
                    case "LARGEICON_0205":
                    {
                        try
                        {
                            // Same pattern as the small icon: LargeIconBytes is set first, and any
                            // decoding failure leaves LargeIcon as it was.
                            vo.LargeIconBytes = dr[column] as byte[];
                            
                            var icon = (byte[]) dr[column];
                            var stream = new MemoryStream();
                            stream.Write(icon, 0, icon.Length);

                            vo.LargeIcon = new System.Drawing.Bitmap(stream);
                        }
                        catch
                        {
                        }

                        break;
                    }
                    
                    case "ISDEFAULT_0207":
                        vo.IsDefault = getBooleanValue(dr[column]);
                        break;

                    case "SORDER_0207":
                        // A direct unbox, so the column must hold an int; a bigint or smallint
                        // value would throw here.
                        vo.Sorder = (int) dr[column];
                        break;
                    
                    case "ISVISIT_0205":
                        vo.IsVisit = getBooleanValue(dr[column]);
                        break;
                    
                    case "USED_IN_STATEMACHINE_0205":
                        vo.IsUsedInStateMachine = getBooleanValue(dr[column]);
                        break;
                    
                    case "PERCENTAGE_DURATION_LIST_0205":
                        // The stored form is a semicolon-separated list read with invariant
                        // culture, so "25;50;100" becomes [25, 50, 100] on any server locale. This
                        // must stay in step with the string.Join in SyncSave. An empty string
                        // yields an empty list.
                        vo.PercentageDurationList = dr[column].ToString().Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => decimal.Parse(x, NumberStyles.Any, CultureInfo.InvariantCulture)).ToList();
                        break;
                    
                    case "DEFAULT_PERCENTAGE_DURATION_0205":
                        // Unboxing into decimal? succeeds only when the column value is a decimal,
                        // since DBNull was already filtered out above.
                        vo.DefaultPercentageDuration = (decimal?) dr[column];
                        break;
                        
                    case "SHOW_PERCENTAGE_DURATION_0205":
                        vo.ShowPercentageDuration = getBooleanValue(dr[column]);
                        break;

                    case "CANHAVE_CLM_0205":
                        vo.CanHave_CLM_0205 = getBooleanValue(dr[column]);
                        break;

                    case "ALLOWMULTIDAY_0205":
                        vo.AllowMultiday = getBooleanValue(dr[column]);
                        break;

                    case "ALLOW_VIRTUAL_CALL_0205":
                        vo.AllowVirtualCall = getBooleanValue(dr[column]);
                        break;

                    case "IS_SYSTEM_ACTIVITY_0205":
                        vo.IsSystemActivity = getBooleanValue(dr[column]);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the detail overload, IsLoaded here comes from populateBaseVO and not from whether an
    /// ID column was present.
    /// </summary>
    public void populateVO(ActivityTypeRoleVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn column in dr.Table.Columns)
        {
            if (dr[column] != DBNull.Value)
            {
                if(populateBaseVO)
                    populateBaseValueObject(vo, column, dr);
                
                switch (column.ColumnName)
                {
                    case "ID_0207":
                        vo.Id = (Guid)dr[column];
                        break;

                    case "ID_0023_ACTIVITYTYPE":
                        // The ID is parsed from the value's string form, so this works whether the
                        // column comes back as a Guid or as a GUID string. A text that is not a
                        // GUID throws a FormatException.
                        vo.ActivityType = new ActivityTypeVO(new Guid(dr[column].ToString()));
                        break;
                    
                    case "ID_0096_ROLE":
                        vo.Role = new RoleVO(new Guid(dr[column].ToString()));
                        break;

                    case "SORDER_0207":
                        // Parsing via ToString accepts any numeric column type whose text is an
                        // integer, such as "3". A decimal value like "3.0" would throw.
                        vo.Sorder = Int32.Parse(dr[column].ToString());
                        break;

                    case "ISDEFAULT_0207":
                        vo.Default = getBooleanValue(dr[column]);
                        break;

                    case "VALIDFROM_0207":
                        vo.ValidFrom = getDateTimeValue(dr[column]);
                        break;

                    case "VALIDTO_0207":
                        vo.ValidTo = getDateTimeValue(dr[column]);
                        break;
                }
            }
        }

        // Set after the loop, so a row with every column null still marks the VO loaded when
        // populateBaseVO is true.
        vo.IsLoaded = populateBaseVO;
    }
    
    /// <summary>
    /// Maps an ActivityTypeDetailTranslationVO from a row. The related detail and translation are
    /// created only from their IDs, not loaded.
    /// </summary>
    public void populateVO(ActivityTypeDetailTranslationVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn column in dr.Table.Columns)
        {
            if (dr[column] != DBNull.Value)
            {
                if(populateBaseVO)
                    populateBaseValueObject(vo, column, dr);
                
                switch (column.ColumnName)
                {
                    case "ID_0207":
                        vo.Id = (Guid)dr[column];
                        break;

                    case "ID_0205_ACTTYPEDETAIL":
                        vo.ActivityTypeDetail = new ActivityTypeDetailVO(new Guid(dr[column].ToString()));
                        break;
                    
                    case "ID_0040_TRANSLATION":
                        vo.Translation = new TranslationVO(new Guid(dr[column].ToString()));
                        break;
                }
            }
        }

        // Follows the same rule as the role overload: loaded state mirrors populateBaseVO.
        vo.IsLoaded = populateBaseVO;
    }
    
    /// <summary>
    /// Fills the VO the caller passes in, in place, and returns that same instance. It returns null
    /// when the procedure finds no row. Only the first row is used.
    /// </summary>
    public ActivityTypeDetailVO? Find(ActivityTypeDetailVO vo)
    {
        var sqlParameters = new SqlParameter[1];
        
        sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0205", SqlDbType.UniqueIdentifier, vo.Id);

        var ds = SqlHelper.ExecuteDataset("proc_T0205_ACTIVITYTYPEDETAIL_find", sqlParameters, CommandType.StoredProcedure);

        // Unlike the other lookups, there is no null or table-count check here, so an empty
        // DataSet would throw instead of returning null.
        if (ds.Tables[0].Rows.Count == 0)
        {
            return null;
        }
        
        populateVO(vo, ds.Tables[0].Rows[0], true);

        return vo;
    }
    
    /// <summary>
    /// Returns a new detail VO built from the first row only. It returns null when there is no
    /// DataSet, no table or no row.
    /// </summary>
    public ActivityTypeDetailVO? FindForActivity(ActivityTypeVO vo)
    {
        var retVal = new ActivityTypeDetailVO();
        
        List<SqlParameter> sqlParameters = new List<SqlParameter>();
        sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_ACTIVITYTYPE", SqlDbType.UniqueIdentifier, vo.Id));

        var ds = SqlHelper.ExecuteDataset("proc_T0205_ACTIVITYTYPEDETAIL_find_for_activity", sqlParameters.ToArray(), CommandType.StoredProcedure);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return null;
        }

        populateVO(retVal, ds.Tables[0].Rows[0], true);
        
        return retVal;
    }

    /// <summary>
    /// Returns an empty list, never null, when nothing is found. Each row becomes a new VO with
    /// base fields populated.
    /// </summary>
    public List<ActivityTypeRoleVO> ListRoleAssignmentsForActivity(ActivityTypeVO vo)
    {
        var retVal = new List<ActivityTypeRoleVO>();
        
        List<SqlParameter> sqlParameters = new List<SqlParameter>();
        sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_ACTIVITYTYPE", SqlDbType.UniqueIdentifier, vo.Id));

        var ds = SqlHelper.ExecuteDataset("proc_T0207_ACTIVITYTYPEROLE_list_for_activity", sqlParameters.ToArray(), CommandType.StoredProcedure);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return retVal;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            var newVO = new ActivityTypeRoleVO();
            
            populateVO(newVO, dr, true);
            
            retVal.Add(newVO);
        }
        
        return retVal;
    }
    
    /// <summary>
    /// Follows the same pattern as ListRoleAssignmentsForActivity, keyed by the detail ID. The
    /// order of the result follows the row order from the procedure.
    /// </summary>
    public List<ActivityTypeDetailTranslationVO> ListTranslationAssignmentsForActivityDetail(ActivityTypeDetailVO vo)
    {
        var retVal = new List<ActivityTypeDetailTranslationVO>();
        
        List<SqlParameter> sqlParameters = new List<SqlParameter>();
        sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0205_ACTIVITYTYPEDETAIL", SqlDbType.UniqueIdentifier, vo.Id));

        var ds = SqlHelper.ExecuteDataset("proc_T0206_ACTTYPETRANSLATION_list_for_activity_detail", sqlParameters.ToArray(), CommandType.StoredProcedure);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return retVal;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            var newVO = new ActivityTypeDetailTranslationVO();
            
            populateVO(newVO, dr, true);
            
            retVal.Add(newVO);
        }
        
        return retVal;
    }
    
    /// <summary>
    /// Lists every activity type detail, with base fields populated. An empty result gives an empty
    /// list.
    /// </summary>
    public List<ActivityTypeDetailVO> List()
    {
        var result = new List<ActivityTypeDetailVO>();
        
        DataSet ds = SqlHelper.ExecuteDataset("proc_T0205_ACTIVITYTYPEDETAIL_list", null, CommandType.StoredProcedure);

        // This check can be left out without any change in result, since the loop below would
        // simply add nothing.
        if (ds.Tables[0].Rows.Count == 0)
            return result;

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            var objVO = new ActivityTypeDetailVO();

            populateVO(objVO, dr, true);

            result.Add(objVO);
        }

        return result;
    }
    
    /// <summary>
    /// Sends every field of the detail to the sync procedure. The activity type ID comes from
    /// pActType, not from the detail. The method returns true once ExecuteNonQuery returns, so the
    /// value says nothing about whether a row changed.
    /// </summary>
    public bool SyncSave(ActivityTypeDetailVO pActivityTypeDetail, ActivityTypeVO pActType)
    {
        List<SqlParameter> spList = new List<SqlParameter>();

        spList.Add(SqlHelper.createSqlParameter("@ID_0205", SqlDbType.UniqueIdentifier, pActivityTypeDetail.Id));
        spList.Add(SqlHelper.createSqlParameter("@ID_0023_ACTIVITYTYPE", SqlDbType.UniqueIdentifier, pActType.Id));
        spList.Add(SqlHelper.createSqlParameter("@SHORTCUT_0205", SqlDbType.NVarChar, 100, pActivityTypeDetail.Shortcut));
        spList.Add(SqlHelper.createSqlParameter("@ACTIVITYGROUPKEY_0205", SqlDbType.NVarChar, 100, pActivityTypeDetail.ActivityGroupKey));
        spList.Add(SqlHelper.createSqlParameter("@CANHAVE_CR_0205", SqlDbType.Bit, pActivityTypeDetail.CanHaveContactReport));
        spList.Add(SqlHelper.createSqlParameter("@ALLOWMULTIPLE_CR_0205", SqlDbType.Bit, pActivityTypeDetail.AllowMultipleContactReport));
        // The raw bytes from SmallIconBytes are saved, not the Bitmap, so a populated VO
        // round-trips its icon even when decoding failed on read.
        spList.Add(SqlHelper.createSqlParameter("@SMALLICON_0205", SqlDbType.Image, pActivityTypeDetail.SmallIconBytes));
        spList.Add(SqlHelper.createSqlParameter("@LARGEICON_0205", SqlDbType.Image, pActivityTypeDetail.LargeIconBytes));
        spList.Add(SqlHelper.createSqlParameter("@ISVISIT_0205", SqlDbType.Bit, pActivityTypeDetail.IsVisit));
        spList.Add(SqlHelper.createSqlParameter("@USED_IN_STATEMACHINE_0205", SqlDbType.Bit, pActivityTypeDetail.IsUsedInStateMachine));
        spList.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pActivityTypeDetail.CreatedDate));
        spList.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pActivityTypeDetail.CreatedUser));
        spList.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pActivityTypeDetail.ChangedDate));
        spList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pActivityTypeDetail.ChangedUser));
        // Joined with invariant culture to match the split in populateVO, so [25, 12.5] becomes
        // "25;12.5". The list must not be null, because Select is called on it directly.
        spList.Add(SqlHelper.createSqlParameter("@PERCENTAGE_DURATION_LIST_0205", SqlDbType.NVarChar, string.Join(';', pActivityTypeDetail.PercentageDurationList.Select(x => x.ToString(CultureInfo.InvariantCulture)))));
        spList.Add(SqlHelper.createSqlParameter("@DEFAULT_PERCENTAGE_DURATION_0205", SqlDbType.Decimal, pActivityTypeDetail.DefaultPercentageDuration));
        spList.Add(SqlHelper.createSqlParameter("@SHOW_PERCENTAGE_DURATION_0205", SqlDbType.Bit, pActivityTypeDetail.ShowPercentageDuration));
        spList.Add(SqlHelper.createSqlParameter("@CANHAVE_CLM_0205", SqlDbType.Bit, pActivityTypeDetail.CanHave_CLM_0205));
        spList.Add(SqlHelper.createSqlParameter("@ALLOWMULTIDAY_0205", SqlDbType.Bit, pActivityTypeDetail.AllowMultiday));
        spList.Add(SqlHelper.createSqlParameter("@ALLOW_VIRTUAL_CALL_0205", SqlDbType.Bit, pActivityTypeDetail.AllowVirtualCall));
        spList.Add(SqlHelper.createSqlParameter("@IS_SYSTEM_ACTIVITY_0205", SqlDbType.Bit, pActivityTypeDetail.IsSystemActivity));

        SqlHelper.ExecuteNonQuery("proc_T0205_ACTIVITYTYPEDETAIL_save_sync", spList.ToArray(), CommandType.StoredProcedure);

        return true;
    }

    /// <summary>
    /// Returns only the activity types from availableActivities whose ID appears in the procedure's
    /// rows, in row order. Rows with no matching type are dropped. The matched types' detail
    /// objects are changed in place, so every caller holding them sees the new Sorder and
    /// IsDefault.
    /// </summary>
    public List<ActivityTypeVO> GetVisibleActivityTypesInPlanner(UserVO pUser, List<RoleVO> pRoleList, List<ActivityTypeVO> availableActivities)
    {
        // A null user or role list is sent as a null parameter instead of throwing. The role IDs
        // are packed into a single NVarChar value by buildIdList.
        var sp = new[] {
            SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUser == null? null: pUser.Id),
            SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, pRoleList != null? buildIdList(pRoleList.ToArray()): null),
        };

        var ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_ActivityTypes_for_User", sp, CommandType.StoredProcedure);

        var result = new List<ActivityTypeVO>();
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            var typeId = (Guid) row["ID_0023"];
            
            // This is a linear search per row. availableActivities must not be null. If the rows
            // repeat a type ID, that type is added again and the last row's values win.
            var type = availableActivities.FirstOrDefault(a => a.Id == typeId);
            
            if (type != null)
            {
                result.Add(type);
                
                if (type.ActivityDetail != null)
                {
                    // A direct unbox, so SORDER_0207 must be a non-null int in every row where a
                    // detail is present.
                    type.ActivityDetail.Sorder = (int) row["SORDER_0207"];
                    type.ActivityDetail.IsDefault = getBooleanValue(row["ISDEFAULT_0207"]);
                }
            }
        }

        return result;
    }
    
    /// <summary>
    /// Reads activity types and their details from a single procedure. TypeDO fills the type
    /// columns, and this class fills the detail columns from the same row. It then attaches
    /// translations, either from the second result table or with one further query per detail.
    /// </summary>
    public List<ActivityTypeVO> GetList()
    {
        var result = new List<ActivityTypeVO>();
        
        var ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_ActivityTypesWithDetails", null, CommandType.StoredProcedure);

        foreach (DataRow row in ds.Tables[0].Rows)
        {
            var activityType = new ActivityTypeVO();
            
            TypeDO.Instance.populateVO(activityType, row);

            var typeDetailVO = new ActivityTypeDetailVO();
            
            // A type with no detail row still gets an empty ActivityTypeDetailVO, so callers never
            // see a null ActivityDetail from this method.
            if (row["ID_0205"] != DBNull.Value)
            {
                // Runs with populateBaseVO false, so base columns in the joined row are not copied
                // onto the detail.
                populateVO(typeDetailVO, row);
                typeDetailVO.IsLoaded = true;
            }
            
            activityType.ActivityDetail = typeDetailVO;
            
            result.Add(activityType);
        }

        // Only exactly two tables count as preloaded translations. Any other count falls back to
        // per-detail queries.
        if (ds.Tables.Count == 2)
        {
            // Groups the second table's translation rows by the detail ID they belong to, so each
            // detail's list can be attached without another query.
            var translations = ds.Tables[1].Rows.Cast<DataRow>()
                .GroupBy(row => (Guid) row["ID_0205"])
                .ToDictionary(x => x.Key, 
                    x => x.Select(row => BaseDOgeneric<TranslationDO, TranslationVO>.Instance.PopulateVO(row)).ToList());
            
            foreach (var detail in result.Select(a => a.ActivityDetail).Where(d => d != null))
            {
                // This is a linear scan of the dictionary by key. A detail with no translation
                // group gets an empty list, not null.
                detail.Translations = translations
                                          .Where(t => t.Key == detail.Id)
                                          .Select(t => t.Value)
                                          .FirstOrDefault() ?? [];
            }
        }
        else
        {
            foreach (var detail in result.Select(a => a.ActivityDetail).Where(d => d != null))
            {
                // One database call per detail. With N activity types, this branch issues N extra
                // queries.
                detail.Translations = BaseDOgeneric<TranslationDO, TranslationVO>.Instance
                    .GetListForActivityDetail(detail.Id);
            }
        }
        
        return result;
    }
}
