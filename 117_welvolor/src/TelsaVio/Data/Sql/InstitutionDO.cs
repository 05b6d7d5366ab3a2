/*
 * Reads and writes institution records through named stored procedures called via SqlHelper, using
 * one shared instance obtained from Instance. The three-argument populateVO that takes an
 * InstitutionVO is the central mapping: nearly every reader runs a procedure, walks the rows and
 * passes each row to it. AddressDO, GeoUnitDO and PharmacyChainDO then fill their nested objects
 * from that same row. The writers (save, SyncSave, delete, the chain methods) send the value
 * object's fields as parameters, and save and SyncSave read the generated or confirmed id back
 * from an InputOutput parameter. The search methods return raw DataSets, and the extended search
 * also turns a caller's column list into the column-list parameters the procedure expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using System.Text;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao.Hibernate;
using TelsaVio.Shared;
using Dalnetix.Social.Service.Contract.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Values.SearchObjects;
using Serilog;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Holds no per-call state apart from the static instance and logger. Each method is
    /// independent and opens its own SqlHelper call, so the methods can be called in any order.
    /// populateVO does not clear a value object before filling it, so reusing one object across
    /// calls mixes old and new values.
    /// </summary>
    public class InstitutionDO : BaseDO
    {
        /// <summary>
        /// Used only by FindRelations, to log rows it skips because of an unknown or unhandled
        /// relation type.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<InstitutionDO>();

        /// <summary>
        /// Backing field for Instance. It stays null until the first read of the property.
        /// </summary>
        private static InstitutionDO _instance;
        public static InstitutionDO Instance
        {
            get
            {
                // Created lazily on the first read and returned on every later read. Because the
                // constructor is private, this property is the only way to obtain an
                // InstitutionDO.
                if (_instance == null) _instance = new InstitutionDO();
                return (_instance);
            }
        }

        private InstitutionDO()
        {
        }

        /// <summary>
        /// Flattens the search object's contact hours into one semicolon-separated string of
        /// triples: day number, then time from, then time to. Each value is appended through
        /// StringBuilder.Append, so its ToString form is used. For entries with day numbers 1 and
        /// 3, the result has the shape 1;from;to;3;from;to. With no entries it returns an empty
        /// string straight away.
        /// </summary>
        private static string builListContactHours(InstitutionSearchVO pVo)
        {
            StringBuilder str = new StringBuilder();
            if (pVo.ContactHours.Count == 0)
                return str.ToString();
            for (int i = 0; i < pVo.ContactHours.Count; i++)
            {
                welvolor.dalnetix.Core.Values.ContactHoursDayDetailsVO oDt = pVo.ContactHours[i];
                // A separator goes before every entry except the first, so no leading or trailing
                // semicolon appears. Entries are separated by the same character as the fields
                // within an entry, so the reader must split into groups of three.
                if (i > 0) str.Append(';');
                str.Append(oDt.DayNo);
                str.Append(';');
                str.Append(oDt.TimeFrom);
                str.Append(';');
                str.Append(oDt.TimeTo);
            }
            return str.ToString();
        }

        /// <summary>
        /// Copies every non-null column of the row that it recognises into vo by matching exact
        /// column names. Unknown columns are ignored, so the same method can map rows from any
        /// procedure that uses these names. Fields whose columns are missing or DBNull keep
        /// whatever value vo already had.
        /// </summary>
        public void populateVO(InstitutionVO vo, DataRow dr, bool populateBaseVO = false)
        {

            // Populate the IntitutionVO
            foreach (DataColumn theCol in dr.Table.Columns)
            {
                // DBNull columns are skipped entirely, both for base fields and for the switch
                // below. A null in the database therefore never overwrites a value already on vo.
                if (dr[theCol] != System.DBNull.Value)
                {
                    // When requested, populateBaseValueObject handles the shared base fields for
                    // each column before the institution-specific switch runs.
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, theCol, dr);
                    }

                    switch (theCol.ColumnName)
                    {
                        // Two column names feed the same Id. If a row carries both, the one that
                        // comes later in the table's column order wins.
                        case "ID_0012":
                        case "ID_0012_INSTITUTION":
                            vo.Id = (Guid)dr[theCol];
                            break;
                        case "ID_0011_ADDRESS":
                            // Only the address id is set here. Callers that need the rest of the
                            // address call AddressDO.Instance.populateVO on the same row
                            // afterwards.
                            vo.Address = new AddressVO((Guid)dr[theCol]);
                            break;
                        case "NAME_0012":
                            vo.CompanyName = dr[theCol].ToString();
                            break;
                        case "COMPTYPE_0012":
                            vo.CompanyType = dr[theCol].ToString();
                            break;
                        case "SORTNAME_0012":
                            vo.SortName = dr[theCol].ToString();
                            break;
                        case "PRINTNAME_0012":
                            vo.PrintName = dr[theCol].ToString();
                            break;
                        case "IDNO1_0012":
                            vo.IdNo1 = dr[theCol].ToString();
                            break;
                        case "IDNO2_0012":
                            vo.IdNo2 = dr[theCol].ToString();
                            break;
                        case "IDNO3_0012":
                            vo.IdNo3 = dr[theCol].ToString();
                            break;
                        case "VDL_0012":
                            // The value goes through ToString and then Convert.ToInt32, so the
                            // column can hold any type whose text form is an integer. Text that is
                            // not an integer throws FormatException.
                            vo.VDL = Convert.ToInt32(dr[theCol].ToString());
                            break;
                        case "ID_0605_PHARMCHAIN":
                            vo.PharmacyChain = new PharmacyChainVO((Guid)dr[theCol]);
                            break;
                        case "ID_0023_INSTTYPE":
                            // The type id, name and key can arrive in any column order. Whichever
                            // one comes first creates vo.Type, and the others fill in the existing
                            // object instead of replacing it.
                            if (vo.Type == null)
                            {
                                vo.Type = new InstitutionTypeVO((Guid)dr[theCol]);
                            }
                            else
                            {
                                vo.Type.Id = (Guid)dr[theCol];
                            }

                            break;
                        case "NAME_0023":
                            // Creates a type without an id if the name arrives before (or without)
                            // ID_0023_INSTTYPE. The id case above then only sets Id on this
                            // object.
                            if (vo.Type == null)
                            {
                                vo.Type = new InstitutionTypeVO();
                            }

                            vo.Type.TypeName = dr[theCol].ToString();
                            break;
                        case "KEY_0023":
                            if (vo.Type == null)
                            {
                                vo.Type = new InstitutionTypeVO();
                            }

                            vo.Type.TypeKey = dr[theCol].ToString();
                            break;
                        case "ICO_0012":
                            vo.Ico = dr[theCol].ToString();
                            break;
                        case "DIC_0012":
                            vo.Dic = dr[theCol].ToString();
                            break;
                        case "IBAN_0012":
                            vo.IBAN = dr[theCol].ToString();
                            break;
                        case "ID_0023_INST_SPEC":
                            vo.SpecializationType = new InstitutionUnitSpecializationTypeVO((Guid)dr[theCol]);
                            break;
                    }
                }
            }

            // IsLoaded mirrors populateBaseVO, so a row mapped without base fields leaves the
            // object marked as not loaded even when many columns were filled.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
		/// Searches institutions by name, address, city, districts, types and contact hours
		/// </summary>
		/// <param name="pSearchObj">Search conditions</param>
		/// <returns>DataSet containing the institutions found</returns>
		public DataSet search(InstitutionSearchVO pSearchObj)
        {
            // Fills exactly six slots, in the order the procedure's parameters are listed. Adding
            // a parameter means raising the array size as well.
            int i = 0;
            SqlParameter[] prams = new SqlParameter[6];
            prams[i++] = SqlHelper.createSqlParameter("@NAME_0012", SqlDbType.NVarChar, 150, nullIfBlank(pSearchObj.InstitutionName));
            prams[i++] = SqlHelper.createSqlParameter("@ADDLINE1_0011", SqlDbType.NVarChar, 150, nullIfBlank(pSearchObj.AddressLine1));
            prams[i++] = SqlHelper.createSqlParameter("@CITY_0011", SqlDbType.NVarChar, 75, nullIfBlank(pSearchObj.City));
            // The district and institution-type lists are sent as strings built by buildIdListSQL.
            // The extended search below sends the same lists through AddIdArrayParam instead.
            prams[i++] = SqlHelper.createSqlParameter("@GEOUNIT_list", SqlDbType.VarChar, 4000, buildIdListSQL(pSearchObj.Districts));
            prams[i++] = SqlHelper.createSqlParameter("@COMPTYPE_list", SqlDbType.VarChar, 4000, buildIdListSQL(pSearchObj.InstitutionTypes));
            // The contact-hours string from builListContactHours is passed through nullIfBlank, so
            // the empty result for "no contact hours" is not sent as text.
            prams[i++] = SqlHelper.createSqlParameter("@CONTACTHOURS_0018", SqlDbType.VarChar, 4000, nullIfBlank(builListContactHours(pSearchObj)));
            return (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_search", prams, CommandType.StoredProcedure));
        }
        /// <summary>
        /// Lists institutions for one owner, one representative and a date. The owner and
        /// representative are converted with getParameterValue, so either may be absent if that
        /// helper allows it.
        /// </summary>
        public DataSet ListInstitutionsForUserActivities(UserVO owner, UserVO rep, DateTime date)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, -1, getParameterValue(owner)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_REP", SqlDbType.UniqueIdentifier, -1, getParameterValue(rep)));
            parameters.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(date)));
            return (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_search_for_user_activities", parameters, CommandType.StoredProcedure));
        }

        /// <summary>
        /// Lists the institutions whose names start with the given letter for a person and a user.
        /// The flags restrict the list to the target group and to tagged institutions, and
        /// activityDate is passed along.
        /// </summary>
        public DataSet listByFirstNamesLetterDS(string pNameFirstLetter, Guid personId, Guid userId, bool filterOnlyInTG, DateTime activityDate, bool filterByTag)
        {
            // Each row pairs a column name from the procedure's result with a second name. The
            // pairs are handed to DataHelper.filterDataSetColumnsByArray together with the first
            // result table's columns.
            string[,] columnMassageArray = new string[,] { { "INSTITUTION_NAMEANDADDRESS", "InstNameAndAddress" },
                                                           { "INSTITUTION_NAME", "Inst_Name" },
                                                           { "ADDRESS_SORTNAME", "Addr_SortName" },
                                                           { "GEOUNIT_NAME", "Distr_Name" },
                                                           { "INSTITUTION_ID", "Inst_Id" }
                                                        };

            var parameters = new List<SqlParameter>();
            // Declared with length 1, matching the single letter this search is keyed on.
            parameters.Add(SqlHelper.createSqlParameter("@NAME_FIRST_LETTER", System.Data.SqlDbType.NVarChar, 1, pNameFirstLetter));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_BE", System.Data.SqlDbType.UniqueIdentifier, 1, personId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", System.Data.SqlDbType.UniqueIdentifier, 1, userId));
            // The flag is sent as the integer 1 or 0 to a Bit parameter, while @FilterByTag below
            // passes the bool directly.
            parameters.Add(SqlHelper.createSqlParameter("@OnlyTG", System.Data.SqlDbType.Bit, filterOnlyInTG ? 1 : 0));
            parameters.Add(SqlHelper.createSqlParameter("@ActivityDate", System.Data.SqlDbType.DateTime, activityDate));
            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", System.Data.SqlDbType.Bit, filterByTag));

            // Called without a CommandType, unlike search. The procedure name is written in square
            // brackets here.
            DataSet result = SqlHelper.ExecuteDataset("[proc_T0012_INSTITUTION_search_by_NameLetter_for_User]", parameters);
            // Only the first result table is adjusted. The whole DataSet is returned.
            DataHelper.filterDataSetColumnsByArray(result.Tables[0].Columns, columnMassageArray);

            return (result);
        }

        /// <summary>
        /// Builds the parameter list for proc_T0012_INSTITUTION_search_extE from six search objects
        /// plus the user, the selected org unit and the tag flag, and returns the raw DataSet.
        /// Optional criteria are either sent as null or, for the visit dates, ICO and distributor
        /// code, left out so the procedure's defaults apply. pColumnList chooses the output
        /// columns, and it can gain an entry here.
        /// </summary>
        public DataSet search(List<string> pColumnList, InstitutionSearchVO pInstitutionSearchObj, ProfileSearchVO pProfileSearchObj, VisitSearchVO pVisitSearchObj, TargetSearchVO pTargetSearchObj, MessageSearchVO pMessageSearchObj,
            bool pSearchTopClients, UserVO user, OrgUnitVO selectedOrgUnit, bool filterByTag)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@NAME_0012", SqlDbType.NVarChar, 150, nullIfBlank(pInstitutionSearchObj.InstitutionName)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDLINE1_0011", SqlDbType.NVarChar, 150, nullIfBlank(pInstitutionSearchObj.AddressLine1)));
            parameters.Add(SqlHelper.createSqlParameter("@CITY_0011", SqlDbType.NVarChar, 75, nullIfBlank(pInstitutionSearchObj.City)));
            parameters.Add(SqlHelper.createSqlParameter("@ZIP_0011", SqlDbType.NVarChar, 20, nullIfBlank(pInstitutionSearchObj.Zip)));
            // Sends only the ids of the districts and institution types, through the
            // AddIdArrayParam list extension. The simpler search overload builds strings for the
            // same lists instead.
            parameters.AddIdArrayParam("@GEOUNIT_list", pInstitutionSearchObj.Districts.Select(d => d.Id));
            parameters.AddIdArrayParam("@COMPTYPE_list", pInstitutionSearchObj.InstitutionTypes.Select(i => i.Id));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_IDNO1", SqlDbType.NVarChar, 100, nullIfBlank(pInstitutionSearchObj.IdNo1_0012)));
            parameters.Add(SqlHelper.createSqlParameter("@INSTITUTION_IDNO2", SqlDbType.NVarChar, 100, nullIfBlank(pInstitutionSearchObj.IdNo2_0012)));
            // The field name is spelled IncludeInactiveAdresses on the search object.
            parameters.Add(SqlHelper.createSqlParameter("@INCLUDE_INACTIVE_ADDRESSES", SqlDbType.Bit, pInstitutionSearchObj.IncludeInactiveAdresses));
            parameters.Add(SqlHelper.createSqlParameter("@CONTACTHOURS_0018", SqlDbType.VarChar, nullIfBlank(builListContactHours(pInstitutionSearchObj))));

            //Profiles
            List<DynFldItemVO> profilesDfItemVOs = pProfileSearchObj.DynFldItemVOs;
            // The last-visit profile condition below is appended to these two lists. They then
            // feed the profile list parameters together with the caller's own profile conditions.
            List<DynFldItemVO.ItemValueRelation> profilesItemValueRelationVOs = pProfileSearchObj.ItemValueRelationVOs;

            //Apply filter from last visit
            if (pVisitSearchObj.FilterByProfileFromAdvancedLastVisit && pVisitSearchObj.FilterByProfileIdFromAdvancedLastVisit != null
                && pVisitSearchObj.FilterByProfileValuesFromAdvancedLastVisit.Count > 0)
            {
                // One dynamic-field item is made for the chosen profile. Each selected value then
                // becomes a relation to that item, each with a fresh Guid, so three values produce
                // three relations that share one item.
                DynFldItemVO condDF = new DynFldItemVO(pVisitSearchObj.FilterByProfileIdFromAdvancedLastVisit.Value);
                profilesDfItemVOs.Add(condDF);
                foreach (string value in pVisitSearchObj.FilterByProfileValuesFromAdvancedLastVisit)
                    profilesItemValueRelationVOs.Add(new DynFldItemVO.ItemValueRelation(Guid.NewGuid()) { Value = value, DynFldItem = condDF });

                // The added CONDITION_DF_ entry goes through the column loop below, which turns it
                // into an entry of @condition_column_list.
                if (!pColumnList.Contains(condDF.Id.ToString()))
                    pColumnList.Add("CONDITION_DF_" + condDF.Id.ToString());
            }
            
            // Used only for its builders that turn the relation list into the value, relation and
            // type list strings.
            DynFldItemDO lDynFldItemDO = new DynFldItemDO();
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_DFITEM_list", SqlDbType.VarChar, buildIdListSQL(profilesDfItemVOs)));
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_DVALUES_list", SqlDbType.VarChar, lDynFldItemDO.buildValueListSQL(profilesItemValueRelationVOs)));
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_RELATION_list", SqlDbType.VarChar, lDynFldItemDO.buildRelationListSQL(profilesItemValueRelationVOs)));
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_DTYPES_list", SqlDbType.VarChar, lDynFldItemDO.buildTypeListSQL(pProfileSearchObj.ItemValueRelationVOs)));
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_PROFILESCONDITIONSAPPLIEDTOGETHER", SqlDbType.Bit, pProfileSearchObj.ProfilesConditionsApplyTogether));
            parameters.Add(SqlHelper.createSqlParameter("@PROFILES_TEXTPLAIN_0070", SqlDbType.VarChar, pProfileSearchObj.Note));
            parameters.Add(SqlHelper.createSqlParameter("@SEARCHTOPCLIENTS", SqlDbType.Bit, pSearchTopClients));
            // user.Id is read directly, so a user must always be given. The selected org unit goes
            // through getParameterValue instead.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, user.Id));
            parameters.Add(SqlHelper.createSqlParameter("@SELECTED_BU", SqlDbType.UniqueIdentifier, getParameterValue(selectedOrgUnit)));

            //Target group
            parameters.AddIdArrayParam("@TG_OWNERS", pTargetSearchObj.TGOwners.Select(tg => tg.UserId));

            // Visits
            if (pVisitSearchObj.UseDateTimeCondition)
            {
                // When the date condition is on, From equal to the minimum date and To equal to
                // the maximum date count as "no bound". In those cases the matching parameter is
                // left out entirely rather than sent.
                if (!pVisitSearchObj.From.Equals(DateTime.MinValue.Date))
                    parameters.Add(SqlHelper.createSqlParameter("@VISIT_DATEFROM_0200", SqlDbType.DateTime, pVisitSearchObj.From));

                if (!pVisitSearchObj.To.Equals(DateTime.MaxValue.Date))
                    parameters.Add(SqlHelper.createSqlParameter("@VISIT_DATETO_0200", SqlDbType.DateTime, pVisitSearchObj.To));
            }

            // Users who made the visits. buildIdListSQL builds this string, as it does for the
            // activity types below.
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_USER_list", SqlDbType.NVarChar, buildIdListSQL(pVisitSearchObj.VisitedBy)));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHLASTVISITNAME", SqlDbType.Bit, pVisitSearchObj.SearchLastVisitName));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_FREQUENCYCONDITIONS", SqlDbType.NVarChar, pVisitSearchObj.FreqConditionText));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHOWNER", SqlDbType.Bit, pVisitSearchObj.SearchLastVisitName));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHNONVISITED", SqlDbType.Bit, pVisitSearchObj.SearchNotVisited));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHFREQUENCYCOUNT", SqlDbType.Bit, pVisitSearchObj.SearchFrequencyCount));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHLASTVISITDATE", SqlDbType.Bit, pVisitSearchObj.SearchLastVisitDate));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_NOTE_TEXT_0301", SqlDbType.VarChar, pVisitSearchObj.Note));
            // Three independent bit flags (red, blue and green) for the days-since-last-visit
            // filter, each copied straight from the visit search object.
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_RED", SqlDbType.Bit, pVisitSearchObj.FilterRedDaysFromLastVisit));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_BLUE", SqlDbType.Bit, pVisitSearchObj.FilterBlueDaysFromLastVisit));
            parameters.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_GREEN", SqlDbType.Bit, pVisitSearchObj.FilterGreenDaysFromLastVisit));

            parameters.Add(SqlHelper.createSqlParameter("@VISIT_ACTIVITYTYPES", SqlDbType.VarChar, buildIdListSQL(pVisitSearchObj.ActivityTypes)));

            //A basic structure should always be there, even if it may be empty
            StringBuilder locSbColumnList = new StringBuilder();
            List<string> locListProfilesColumns = new List<string>();

            List<Guid> conditionProfiles = new List<Guid>();
            List<string> conditionProfilesColumns = new List<string>();

            List<Guid> distributorsList = new List<Guid>();

            // Each requested column is sorted by its prefix. CONDITION_DF_ does not start with
            // DF_, so condition columns are never taken by the first branch. For NAME_0012, DF_x,
            // DF_x and CITY_0011 (none of them in the skip list), @column_list becomes
            // NAME_0012,CITY_0011 and the profile list becomes 'x'.
            foreach (string column in pColumnList)
            {
                // Profile columns are stored wrapped in single quotes and checked against the
                // quoted form, so a profile requested twice is sent only once.
                if (column.StartsWith("DF_"))
                {
                    string profileId = column.Replace("DF_", "");
                    if (locListProfilesColumns.IndexOf("'" + profileId + "'") == -1)
                        locListProfilesColumns.Add("'" + profileId + "'");
                }
                else if (column.StartsWith("CONDITION_DF_"))
                {
                    // Condition columns are not deduplicated. The id after the prefix must parse
                    // as a Guid, or new Guid throws FormatException.
                    string profileId = column.Replace("CONDITION_DF_", "");
                    conditionProfilesColumns.Add("'" + profileId + "'");
                    conditionProfiles.Add(new Guid(profileId));
                }
                else if (column.StartsWith("DC_"))
                {
                    // The part after DC_ must also be a Guid. It is collected into
                    // @DistributorCodes instead of the column list.
                    string code = column.Replace("DC_", "");
                    distributorsList.Add(new Guid(code));
                }
                else if (!BaseVO.SearchSkippedColumns.Contains(column))
                {
                    // Columns listed in BaseVO.SearchSkippedColumns are dropped. Every other
                    // column is appended with a trailing comma, which is removed after the loop.
                    locSbColumnList.Append(column + ",");
                }
            }

            // No more than 40 distinct profile columns are allowed. The 41st throws BaseException
            // before the database is called.
            if (locListProfilesColumns.Count > 40)
                throw new BaseException("Max profiles columns is 40 !!!");

            // Removes the final comma. With no ordinary columns the builder stays empty and an
            // empty string is sent.
            if (locSbColumnList.Length > 0)
                locSbColumnList.Remove(locSbColumnList.Length - 1, 1);

            parameters.Add(SqlHelper.createSqlParameter("@column_list", SqlDbType.VarChar, locSbColumnList.ToString()));
            // Empty profile and condition lists are sent as null rather than as an empty string.
            // Otherwise the quoted ids are joined with commas, for example 'a','b'.
            parameters.Add(SqlHelper.createSqlParameter("@profiles_column_list", SqlDbType.VarChar, locListProfilesColumns.Count == 0 ? null : String.Join(",", locListProfilesColumns)));
            parameters.Add(SqlHelper.createSqlParameter("@condition_column_list", SqlDbType.VarChar, conditionProfilesColumns.Count == 0 ? null : String.Join(",", conditionProfilesColumns)));
            // Size -1 leaves the distributor list without a fixed length limit, unlike the
            // length-100 and length-1000 parameters around it.
            parameters.Add(SqlHelper.createSqlParameter("@DistributorCodes", SqlDbType.VarChar, -1, buildIdListSQL(distributorsList)));

            // target
            string targetILU_list = pTargetSearchObj.TargetedBU.Aggregate("", (current, obj) => current + ((current.Equals("") ? "" : ",") + "'" + obj.Id.ToString() + "'"));
            // The targeted business units' ids are quoted and comma-joined by the Aggregate above.
            // Ids A and B give 'A','B', and no units give an empty string.
            parameters.Add(SqlHelper.createSqlParameter("@TARGET_BU_list", SqlDbType.VarChar, 1000, targetILU_list));
            // The cycle target is sent in its ToString form.
            parameters.Add(SqlHelper.createSqlParameter("@TARGET_cycle", SqlDbType.VarChar, 100, pTargetSearchObj.CycleTarget.ToString()));
            parameters.Add(SqlHelper.createSqlParameter("@TARGET_show_only_targeted", SqlDbType.Bit, pTargetSearchObj.OnlyTargeted ? 1 : 0));
            parameters.Add(SqlHelper.createSqlParameter("@TARGET_SHOW_INACTIVE", SqlDbType.Bit, pTargetSearchObj.ShowAlsoInactive ? 1 : 0));

            // Other
            parameters.Add(SqlHelper.createSqlParameter("@OnlyChainProviders", SqlDbType.Bit, pInstitutionSearchObj.ShowChainProviderOnly));

            // ICO and the distributor institution code are added only when they are non-empty.
            // When they are left out, the procedure's own default for these parameters applies.
            if (!string.IsNullOrEmpty(pInstitutionSearchObj.ICO))
            {
                parameters.Add(SqlHelper.createSqlParameter("@ICO_0012", SqlDbType.VarChar, 100, pInstitutionSearchObj.ICO));
            }

            if (!string.IsNullOrEmpty(pInstitutionSearchObj.DistributorInstitutionCode))
            {
                parameters.Add(SqlHelper.createSqlParameter("@CUSTOMER_CODE_5011", SqlDbType.VarChar, 100, pInstitutionSearchObj.DistributorInstitutionCode));
            }

            // The message filters follow. Their dates go through getParameterValue, and the ids of
            // the result users and searched messages go through buildIdListSQL.
            parameters.Add(SqlHelper.createSqlParameter("@FilterByMessages", SqlDbType.Bit, pMessageSearchObj.FilterByMessages));
            parameters.Add(SqlHelper.createSqlParameter("@UnreadMessages", SqlDbType.Bit, pMessageSearchObj.UnreadMessages));
            parameters.Add(SqlHelper.createSqlParameter("@InfoMessages", SqlDbType.Bit, pMessageSearchObj.InfoMessages));
            parameters.Add(SqlHelper.createSqlParameter("@WithButtonsMessages", SqlDbType.Bit, pMessageSearchObj.WithButtonsMessages));
            parameters.Add(SqlHelper.createSqlParameter("@ReadMessages", SqlDbType.Bit, pMessageSearchObj.ReadMessages));
            parameters.Add(SqlHelper.createSqlParameter("@MessageDateFrom", SqlDbType.DateTime, getParameterValue(pMessageSearchObj.MessageDateFrom)));
            parameters.Add(SqlHelper.createSqlParameter("@MessageDateTo", SqlDbType.DateTime, getParameterValue(pMessageSearchObj.MessageDateTo)));
            parameters.Add(SqlHelper.createSqlParameter("@MessageResultUsers_list", SqlDbType.NVarChar, buildIdListSQL(pMessageSearchObj.MessageResultUsers)));
            // When SearchMessages is null, the null-conditional yields null and that null is what
            // buildIdListSQL receives.
            parameters.Add(SqlHelper.createSqlParameter("@SearchMessages_list", SqlDbType.NVarChar, buildIdListSQL(pMessageSearchObj.SearchMessages?.Select(m => m.Id))));

            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));
            parameters.Add(SqlHelper.createSqlParameter("@HasOrders_stateIds", SqlDbType.VarChar, buildIdListSQL(pInstitutionSearchObj.TransferOrderStateIds)));
            // This is the only call in the file that passes an extra 600 argument to
            // ExecuteDataset.
            return (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_search_extE", parameters, CommandType.StoredProcedure, 600));
        }

        /// <summary>
        /// Finds a BusinessEntity with specified ID
        /// </summary>
        /// <returns>
        /// <value>true</value> if the object was found and loaded in passed BusinessEntityVO object,
        /// <value>false</value> otherwise
        /// </returns>
        public bool find(InstitutionVO vo)
        {
            // Set up the parameter list
            SqlParameter prams = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, vo.Id);

            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find", new[] { prams }));

            // If no record was found, return false
            if (ds.Tables[0].Rows.Count == 0) return (false);

            // Only the first row is mapped. Passing true also fills the base fields and sets
            // IsLoaded, which is what callers can check afterwards.
            populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }
        /// <summary>
        /// Finds a BusinessEntity with specified ID
        /// </summary>
        /// <returns>
        /// <value>true</value> if the object was found and loaded in passed BusinessEntityVO object,
        /// <value>false</value> otherwise
        /// </returns>
        public bool find(InstitutionVO vo, bool populateLinkedObjectsBasicData)
        {
            // Set up the parameter list
            SqlParameter[] prams = {
							SqlHelper.createSqlParameter("@ID_0012",	SqlDbType.UniqueIdentifier, vo.Id)
							};

            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_with_details", prams));

            // If no record was found, return false
            if (ds.Tables[0].Rows.Count == 0) return (false);

            // Maps the institution row, and that same row is also read for the address columns.
            DataRow row = ds.Tables[0].Rows[0];
            populateVO(vo, row, populateLinkedObjectsBasicData);
            // vo.Address exists only if the row carried ID_0011_ADDRESS or the caller had already
            // set it. Otherwise the address columns are ignored.
            if (vo.Address != null)
            {
                AddressDO.Instance.populateVO(vo.Address, row);
            }
            // A second result table, when present, holds chain members. Each member is mapped
            // fully, with base fields, and the list is replaced even if that table has no rows.
            if (ds.Tables.Count > 1)
            {
                vo.ChainMembers = new ArrayList();
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    InstitutionVO insVo = new InstitutionVO();
                    populateVO(insVo, dr, true);
                    vo.ChainMembers.Add(insVo);
                }
            }
            // A third table, when present, holds chain providers and is handled the same way as
            // the members. If the procedure returns fewer tables, the existing lists on vo are
            // left untouched.
            if (ds.Tables.Count > 2)
            {
                vo.ChainProviders = new ArrayList();
                foreach (DataRow dr in ds.Tables[2].Rows)
                {
                    InstitutionVO insVo = new InstitutionVO();
                    populateVO(insVo, dr, true);
                    vo.ChainProviders.Add(insVo);
                }
            }

            return true;
        }
        /// <summary>
        /// Resolves an institution id from any combination of the three id numbers. Only the
        /// arguments that are not null become parameters, so the procedure's defaults cover the
        /// rest.
        /// </summary>
        public Guid FindIdByIdno(string idno1 = null, string idno2 = null, string idno3 = null)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (idno1 != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@IDNO1_0012", SqlDbType.NVarChar, 20, idno1));
            }

            if (idno2 != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@IDNO2_0012", SqlDbType.NVarChar, 20, idno2));

            }

            if (idno3 != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@IDNO3_0012", SqlDbType.NVarChar, 20, idno3));

            }
            // When several rows match, only the first row's ID_0012 is returned.
            DataTable resultTable = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_IdNo", parameters).Tables[0];
            if (resultTable.Rows.Count > 0)
                return ((Guid)resultTable.Rows[0]["ID_0012"]);

            // Guid.Empty is what this method returns when nothing matches.
            return (Guid.Empty);
        }

        /// <summary>
        /// Find specific Company
        /// </summary>
        /// <param name="pVO">Company whose Idno1, Idno2 and Idno3 are searched for</param>
        /// <returns>
        /// <value>true</value> if the object was found and loaded in passed BusinessEntityVO object,
        /// <value>false</value> otherwise
        /// </returns>
		public bool findByIdNo(InstitutionVO pVO)
        {

            // Set up the parameter list
            SqlParameter[] prams = {
							SqlHelper.createSqlParameter("@IDNO1_0012",	SqlDbType.NVarChar, 100, string.IsNullOrEmpty(pVO.IdNo1) ? null : pVO.IdNo1),
                            SqlHelper.createSqlParameter("@IDNO2_0012", SqlDbType.NVarChar, 20,  string.IsNullOrEmpty(pVO.IdNo2) ? null : pVO.IdNo2),
							SqlHelper.createSqlParameter("@IDNO3_0012", SqlDbType.NVarChar, 20,  string.IsNullOrEmpty(pVO.IdNo3) ? null : pVO.IdNo3)
							};
            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_IdNo", prams));

            // If no record was found, return false
            if (ds.Tables[0].Rows.Count == 0) return (false);

            // Null or empty id numbers are sent as null so they do not take part in the match.
            // Note that IDNO1 is declared with length 100 here, while the others use 20. On a hit,
            // only the first row fills pVO, including base fields.
            populateVO(pVO, ds.Tables[0].Rows[0], true);

            // Done
            return (true);
        }
        /// <summary>
        /// Find specific Company with addresss
        /// </summary>
        /// <param name="pIdNo1">Idno1 of the selected company</param>
        /// <param name="pIdNo2">Idno2 of the selected company</param>
        /// <param name="pIdNo3">Idno3 of the selected company</param>
        /// <returns>
        /// <value>InstitutionVO list</value> List containing the objects found with their addressVO object loaded,
        /// empty otherwise
        /// </returns>
        public IEnumerable<InstitutionVO> findByIdNoWithAddress(string pIdNo1 = null, string pIdNo2 = null, string pIdNo3 = null)
        {
            // Returns every institution matching the given id numbers, each with its address
            // filled. Empty arguments are sent as null. This is an iterator, so the procedure runs
            // only when the result is enumerated, and runs again on each new enumeration.
            SqlParameter[] prams = {
                            SqlHelper.createSqlParameter("@IDNO1_0012",	SqlDbType.NVarChar, 20, string.IsNullOrEmpty(pIdNo1) ? null : pIdNo1),
                            SqlHelper.createSqlParameter("@IDNO2_0012",	SqlDbType.NVarChar, 20, string.IsNullOrEmpty(pIdNo2) ? null : pIdNo2),
							SqlHelper.createSqlParameter("@IDNO3_0012",	SqlDbType.NVarChar, 20, string.IsNullOrEmpty(pIdNo3) ? null : pIdNo3)
							};

            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_IdNo_with_address", prams));
            // No rows ends the sequence at once, so callers get an empty sequence, never null.
            if (ds.Tables[0].Rows.Count == 0) yield break;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr, true);
                // The address is filled from the same row. This relies on populateVO having
                // created vo.Address from ID_0011_ADDRESS.
                AddressDO.Instance.populateVO(vo.Address, dr);
                yield return vo;

            }

        }

        /// <summary>
        /// Find specific Company
        /// </summary>
        /// <param name="pName">Name of BU</param>
        /// <param name="pAddress">Address of BU</param>        
        /// <returns>
        /// <value>InstitutionVO list</value> List containing the objects found with their addressVO object loaded,
        /// <value>null</value> otherwise
        /// </returns>
        public List<InstitutionVO> findByNameWithAddress(string pName, string pAddress)
        {
            // Searches by name and by the address's print name, and maps every row with base
            // fields and address.
            var tmp = new List<InstitutionVO>();
            SqlParameter[] prams = {
							SqlHelper.createSqlParameter("@NAME_0012",	    SqlDbType.NVarChar, pName),
							SqlHelper.createSqlParameter("@PRINTNAME_0011",	SqlDbType.NVarChar, pAddress)
							};

            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_name_with_address", prams));
            // null is returned only when the procedure returns no table at all. A table with no
            // rows gives an empty list.
            if (ds.Tables.Count == 0) return null;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr, true);
                AddressDO.Instance.populateVO(vo.Address, dr);
                tmp.Add(vo);
            }

            return tmp;
        }

        /// <summary>
        /// Looks up by VDL. A VDL of 0 is sent as null. On a hit, the first row fills pVO and, if
        /// an address id came back, the address as well, with that call's extra flag set to true.
        /// </summary>
        public bool findByVDL(InstitutionVO pVO)
        {
            // Set up the parameter list
            SqlParameter[] prams = {
                            SqlHelper.createSqlParameter("@VDL_0012",	SqlDbType.NVarChar, 20, pVO.VDL.Equals(0) ? null : (object)pVO.VDL)
							};

            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_VDL", prams));

            // If no record was found, return false
            if (ds.Tables[0].Rows.Count == 0) return (false);

            populateVO(pVO, ds.Tables[0].Rows[0], true);
            if (pVO.Address != null)
            {
                AddressDO.Instance.populateVO(pVO.Address, ds.Tables[0].Rows[0], true);
            }

            // Done
            return (true);
        }

        /// <summary>
        /// Loads every row from the find_all_VDL procedure with base fields, address and, when
        /// present, pharmacy chain details.
        /// </summary>
        public List<InstitutionVO> FindAllVDL()
        {

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_all_VDL");
            var resultList = new List<InstitutionVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr, true);
                // The address is always rebuilt from ID_0011_ADDRESS, replacing the one populateVO
                // may have made. This cast needs that column to be non-null in every row.
                vo.Address = new AddressVO((Guid)dr["ID_0011_ADDRESS"]);
                AddressDO.Instance.populateVO(vo.Address, dr);
                // Unlike the address, the pharmacy chain is optional. Only rows with a chain id
                // get a new PharmacyChainVO filled by PharmacyChainDO from the same row.
                if (dr["ID_0605_PHARMCHAIN"] != System.DBNull.Value)
                {
                    vo.PharmacyChain = new PharmacyChainVO((Guid)dr["ID_0605_PHARMCHAIN"]);
                    PharmacyChainDO.Instance.populateVO(vo.PharmacyChain, dr);
                }

                resultList.Add(vo);
            }


            return resultList;
        }

        /// <summary>
        /// Adds/Updates a BusinessEntity object
        /// </summary>
        /// <param name="pVO">BusinessEntityVO containing information about the BusinessEntity to be saved</param>
        /// <returns>
        /// <value>true</value> if the BusinessEntity was saved,
        /// <value>false</value> otherwise
        /// </returns>
        public bool save(InstitutionVO pVO, UserVO pChangeUser)
        {
            // Sends the editable fields of pVO plus the changing user to
            // proc_T0012_INSTITUTION_save. Related objects (type, pharmacy chain, address,
            // specialization) go through getParameterValue.
            var paramsList = new List<SqlParameter>();
            // Must stay first in the list: it is InputOutput, and the code reads it back by index
            // 0 once the call returns.
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0012", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0023_INSTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Type)));
            paramsList.Add(SqlHelper.createSqlParameter("@NAME_0012", SqlDbType.NVarChar, 500, pVO.CompanyName));
            paramsList.Add(SqlHelper.createSqlParameter("@COMPTYPE_0012", SqlDbType.NVarChar, 20, pVO.CompanyType));
            paramsList.Add(SqlHelper.createSqlParameter("@SORTNAME_0012", SqlDbType.NVarChar, 750, pVO.SortName));
            paramsList.Add(SqlHelper.createSqlParameter("@PRINTNAME_0012", SqlDbType.NVarChar, 750, pVO.PrintName));
            paramsList.Add(SqlHelper.createSqlParameter("@IDNO1_0012", SqlDbType.NVarChar, 100, getParameterValue(pVO.IdNo1)));
            paramsList.Add(SqlHelper.createSqlParameter("@IDNO2_0012", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo2)));
            paramsList.Add(SqlHelper.createSqlParameter("@IDNO3_0012", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo3)));
            paramsList.Add(SqlHelper.createSqlParameter("@VDL_0012", SqlDbType.Int, pVO.VDL));
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0605_PHARMCHAIN", SqlDbType.UniqueIdentifier, getParameterValue(pVO.PharmacyChain)));
            // An empty login name is sent as null. LoginName itself must not be null, because
            // Equals is called on it.
            paramsList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Address)));
            paramsList.Add(SqlHelper.createSqlParameter("@ICO_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.Ico)));
            paramsList.Add(SqlHelper.createSqlParameter("@DIC_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.Dic)));
            paramsList.Add(SqlHelper.createSqlParameter("@IBAN_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.IBAN)));
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0023_INST_SPEC", SqlDbType.UniqueIdentifier, getParameterValue(pVO.SpecializationType)));

            // Execute the stored proc and put results into a DataSet 
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_save", paramsList.ToArray());

            // The procedure may assign or confirm the id. Writing it back lets callers use pVO.Id
            // immediately after saving a new record.
            pVO.Id = (Guid)paramsList[0].Value;
            return true;
        }


        /// <summary>
        /// Saves pVO to proc_T0012_INSTITUTION_save_sync. Unlike save, it also sends the audit
        /// fields (created and changed date and user), the flag and the origin stored on the value
        /// object, and it does not send the specialization type.
        /// </summary>
        public bool SyncSave(InstitutionVO pVO)
        {
            int i = 0;

            // Set up the parameter list
            SqlParameter[] prams = new SqlParameter[21];

            // Exactly 21 parameters fill the 21 slots. The first is InputOutput and is read back
            // at index 0 after execution.
            prams[i++] =
            SqlHelper.createSqlParameter("@ID_0012", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prams[i++] =
                SqlHelper.createSqlParameter("@ID_0023_INSTTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null ? null : pVO.Type.Id);
            prams[i++] =
                SqlHelper.createSqlParameter("@NAME_0012", SqlDbType.NVarChar, 500, pVO.CompanyName);
            prams[i++] =
                SqlHelper.createSqlParameter("@COMPTYPE_0012", SqlDbType.NVarChar, 20, pVO.CompanyType);
            prams[i++] =
                SqlHelper.createSqlParameter("@SORTNAME_0012", SqlDbType.NVarChar, 750, pVO.SortName);
            prams[i++] =
                SqlHelper.createSqlParameter("@PRINTNAME_0012", SqlDbType.NVarChar, 750, pVO.PrintName);
            // Equals is called on IdNo1, IdNo2 and IdNo3, so all three must be non-null. An empty
            // string is sent as null.
            prams[i++] =
                SqlHelper.createSqlParameter("@IDNO1_0012", SqlDbType.NVarChar, 100, (pVO.IdNo1.Equals("") ? null : pVO.IdNo1));
            prams[i++] =
                SqlHelper.createSqlParameter("@IDNO2_0012", SqlDbType.NVarChar, 20, (pVO.IdNo2.Equals("") ? null : pVO.IdNo2));
            prams[i++] =
                SqlHelper.createSqlParameter("@IDNO3_0012", SqlDbType.NVarChar, 20, (pVO.IdNo3.Equals("") ? null : pVO.IdNo3));
            prams[i++] =
                SqlHelper.createSqlParameter("@VDL_0012", SqlDbType.Int, pVO.VDL);
            prams[i++] =
                SqlHelper.createSqlParameter("@ID_0605_PHARMCHAIN", SqlDbType.UniqueIdentifier, pVO.PharmacyChain == null ? null : pVO.PharmacyChain.Id);
            // The dates and users are taken as stored on pVO rather than from a current user, so
            // the synchronised copy keeps its own audit history.
            prams[i++] =
                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            prams[i++] =
                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            prams[i++] =
                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            prams[i++] =
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            prams[i++] =
                SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // The origin goes through the value object's own convertOriginToChar, to fit a
            // one-character column.
            prams[i++] =
                SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            prams[i++] =
                SqlHelper.createSqlParameter("@ID_0011_ADDRESS", SqlDbType.UniqueIdentifier, pVO.Address == null ? null : pVO.Address.Id);

            prams[i++] =
                SqlHelper.createSqlParameter("@ICO_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.Ico));
            prams[i++] =
                SqlHelper.createSqlParameter("@DIC_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.Dic));
            prams[i++] =
                SqlHelper.createSqlParameter("@IBAN_0012", SqlDbType.NVarChar, 50, getParameterValue(pVO.IBAN));

            // Execute the stored proc and put results into a DataSet 
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_save_sync", prams);

            // Writes the returned id back, as in save.
            pVO.Id = (Guid)prams[0].Value;

            return true;

        }

        /// <summary>
        /// Synchroniza data from data row to db row.
        /// </summary>
        /// <param name="pData">Datarow DataRow</param>
        /// <returns></returns>
        public bool SyncSave(DataRow pData)
        {
            // Builds a fresh InstitutionVO from the row, with base fields, and saves it through
            // the value-object overload. The row's column names must match those populateVO
            // recognises.
            try
            {
                InstitutionVO vo =
                    new InstitutionVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the offending row to the exception under the key Params. The bare throw
                // then rethrows the same exception with its original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Deletes a BusinessEntity object
        /// </summary>
        /// <param name="pVO">BusinessEntityVO containing information about the item to be deleted</param>
        /// <returns>
        /// <value>true</value> if the BusinessEntity was deleted,
        /// <value>false</value> otherwise
        /// </returns>
        public bool delete(InstitutionVO pVO, UserVO pChangeUser)
        {
            // Set up the parameter list
            SqlParameter[] prams = {
							SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id),
							SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName))
							};

            // Execute the stored proc and put results into a DataSet 
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_delete", prams);

            // Always returns true; the procedure's outcome is not inspected, so a failure shows up
            // only as an exception from the call.
            return true;
        }

        // Chain Handling

        /// <summary>
        /// Loads a list of associations pharmacies to a certain chain into a ArrayList passed to the function
        /// </summary>
        public void loadChainMembers(InstitutionVO pVO)
        {
            // Replaces pVO.ChainMembers with the rows returned for pVO.Id, each mapped with base
            // fields.
            int i = 0;
            SqlParameter[] prams = new SqlParameter[1];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);

            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_chain_member", prams));
            // A new list is assigned before reading the rows, so an institution without members
            // ends up with an empty list, not null.
            pVO.ChainMembers = new ArrayList();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                InstitutionVO insVo = new InstitutionVO();
                populateVO(insVo, dr, true);
                pVO.ChainMembers.Add(insVo);
            }
        }

        /// <summary>
        /// Loads a list of associations pharmacies to a certain chain into a ArrayList passed to the function
        /// </summary>
        public void loadChainProviders(InstitutionVO pVO)
        {
            // Same pattern as loadChainMembers, using the chain-provider procedure and the
            // ChainProviders list.
            int i = 0;
            SqlParameter[] prams = new SqlParameter[1];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);

            // Execute the stored proc and put results into a DataSet 
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_chain_provider", prams));
            pVO.ChainProviders = new ArrayList();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                InstitutionVO insVo = new InstitutionVO();
                populateVO(insVo, dr, true);
                pVO.ChainProviders.Add(insVo);
            }
        }

        /// <summary>
        /// Links pProviderVO as a provider of pVO by id and records the changing user, where an
        /// empty login name is sent as null.
        /// </summary>
        public void addChainProvider(InstitutionVO pVO, InstitutionVO pProviderVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] prams = new SqlParameter[3];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012_PROVIDER", SqlDbType.UniqueIdentifier, pProviderVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_add_chain_provider", prams);
        }

        /// <summary>
        /// Links pMemberVO as a member of pVO, the counterpart of addChainProvider.
        /// </summary>
        public void addChainMember(InstitutionVO pVO, InstitutionVO pMemberVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] prams = new SqlParameter[3];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012_MEMBER", SqlDbType.UniqueIdentifier, pMemberVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_add_chain_member", prams);
        }

        /// <summary>
        /// Removes the member link between the two institutions, using the same parameters as
        /// addChainMember.
        /// </summary>
        public void removeChainMember(InstitutionVO pVO, InstitutionVO pMemberVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] prams = new SqlParameter[3];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012_MEMBER", SqlDbType.UniqueIdentifier, pMemberVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_remove_chain_member", prams);
        }
        /// <summary>
        /// Removes the provider link between the two institutions, using the same parameters as
        /// addChainProvider.
        /// </summary>
        public void removeChainProvider(InstitutionVO pVO, InstitutionVO pProviderVO, UserVO pChangeUser)
        {
            // Set up the parameter list
            int i = 0;
            SqlParameter[] prams = new SqlParameter[3];
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, pVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@ID_0012_PROVIDER", SqlDbType.UniqueIdentifier, pProviderVO.Id);
            prams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            // Execute the stored proc and put results into a DataSet 
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_remove_chain_provider", prams);
        }


        public void populateVO(InstitutionForMergeCVO vo, DataRow dr)
        {
            // Resolves to the merge-object overload below, with base fields off. IsLoaded
            // therefore ends up false.
            populateVO(vo, dr, false);
        }


        /// <summary>
        /// Fills in the Object Value of a BusinessEntityVO object
        /// </summary>
        /// <param name="vo">VO containing the data to modify</param>
        public void populateVO(InstitutionVO vo, DataRow dr, bool populateBaseVO, bool populateAddress)
        {
            // Runs the main mapping first, then makes sure vo.Address exists. Callers therefore
            // always get a non-null Address, even when populateAddress is false or the row had no
            // address id.
            populateVO(vo, dr, populateBaseVO);
            if (vo.Address == null)
            {
                vo.Address = new AddressVO();
            }

            if (populateAddress)
            {
                // Address columns are read from the same row only on request. Otherwise the
                // address holds at most the id populateVO set.
                AddressDO.Instance.populateVO(vo.Address, dr);
            }
        }

        /// <summary>
        /// Fills in the Object Value of a BusinessEntityVO object
        /// </summary>
        /// <param name="vo">VO containing the data to modify</param>
        /// <param name="dr">DataRow containing the data</param>
        /// <param name="populateBaseVO">Should we populate the creation/modification data provided by base vo class?</param>
        public void populateVO(InstitutionForMergeCVO vo, DataRow dr, bool populateBaseVO)
        {
            // populateValidity runs before the column loop and without regard to populateBaseVO,
            // with the table suffix 0012 passed in.
            populateValidity(vo, dr, "0012");
            // Populate the BusinessEntityVO
            foreach (DataColumn theCol in dr.Table.Columns)
            {
                if (dr[theCol] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, theCol, dr);
                    }
                    switch (theCol.ColumnName)
                    {
                        case "ID_0012":
                            vo.Id = (Guid)dr[theCol];
                            break;
                        case "NAME_0012":
                            vo.Name = dr[theCol].ToString();
                            break;
                        case "NAME_0023":
                            vo.TypeName = dr[theCol].ToString();
                            break;
                        case "IDNO1_0012":
                            vo.IdNo1 = dr[theCol].ToString();
                            break;
                        case "ADDLINE1_0011":
                            // For the merge object, Address is a plain string taken from the first
                            // address line, not an AddressVO.
                            vo.Address = dr[theCol].ToString();
                            break;
                        case "CITY_0011":
                            vo.City = dr[theCol].ToString();
                            break;

                        case "ZIP_0011":
                            vo.Zip = dr[theCol].ToString();
                            break;
                        case "NAME_0110":
                            vo.GeoUnitName = dr[theCol].ToString();
                            break;
                        case "PHONEWORK1_0011":
                            vo.WorkPhone1 = dr[theCol].ToString();
                            break;
                        case "PHONEWORK2_0011":
                            vo.WorkPhone2 = dr[theCol].ToString();
                            break;
                        // Employees is read from an unsuffixed column and stored as text.
                        case "Employees":
                            vo.Employees = dr[theCol].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
            // As in the main overload, IsLoaded simply follows populateBaseVO.
            vo.IsLoaded = populateBaseVO;
        }

        public List<InstitutionForMergeCVO> ListInstitutionsForMerge()
        {
            // Loads the merge candidates from a dedicated procedure and maps each row with base
            // fields.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_list_createdFromEzen");

            var resultList = new List<InstitutionForMergeCVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionForMergeCVO();
                populateVO(vo, dr, true);
                resultList.Add(vo);
            }
            return resultList;
        }

        public List<InstitutionVO> FindByType(InstitutionTypeVO type)
        {
            SqlParameter prams = SqlHelper.createSqlParameter("@ID_0023_INSTITUTIONTYPE", SqlDbType.UniqueIdentifier, getParameterValue(type));
            DataSet ds = (SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_type", new[] { prams }));
            // Returns null, not an empty list, when there is no DataSet, no table or no row.
            // Callers must check for null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            // The list is sized to the row count before filling.
            List<InstitutionVO> result = new List<InstitutionVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                // The two-argument call uses the default populateBaseVO of false, so base fields
                // are not filled and IsLoaded stays false.
                populateVO(vo, dr);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Iterator over all institutions with addresses. The procedure runs on enumeration, and a
        /// missing DataSet or table yields an empty sequence.
        /// </summary>
        public IEnumerable<InstitutionVO> ListWithAddresses()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_list_with_addresses");
            if (ds == null || ds.Tables.Count == 0)
                yield break;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr);
                // Assumes the row carried ID_0011_ADDRESS, so that populateVO created vo.Address
                // before the address columns are read into it.
                AddressDO.Instance.populateVO(vo.Address, dr);
                yield return vo;
            }
        }

        /// <summary>
        /// Same shape as ListWithAddresses, over the institutions the sales-discount procedure
        /// returns.
        /// </summary>
        public IEnumerable<InstitutionVO> ListUsedInSalesDiscounts()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_list_used_in_sales_discounts");
            if (ds == null || ds.Tables.Count == 0)
                yield break;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr);
                AddressDO.Instance.populateVO(vo.Address, dr);
                yield return vo;
            }
        }

        /// <summary>
        /// Lists institutions of one type with addresses. It returns an empty list, not null, when
        /// the procedure returns nothing.
        /// </summary>
        public List<InstitutionVO> ListForTypeWithAddresses(Guid pInstTypeId)
        {
            var result = new List<InstitutionVO>();
            SqlParameter prams = SqlHelper.createSqlParameter("@ID_0023_INSTITUTIONTYPE", SqlDbType.UniqueIdentifier, pInstTypeId);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_list_for_type_with_addresses", new[] { prams });
            if (ds == null || ds.Tables.Count == 0)
                return result;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionVO();
                populateVO(vo, dr);
                AddressDO.Instance.populateVO(vo.Address, dr);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Runs the full-text search and maps each row into an institution with address and geo
        /// unit. At most one provider, taken from the row's Provider_ columns, is attached.
        /// </summary>
        public List<InstitutionVO> FullSearch(string search, int resultCount, UserVO owner, bool tgOnly, bool onlyActive, bool filterByTag)
        {
            // tgOnly and onlyActive are passed in the order FullSearchDataSet declares them, which
            // is reversed from this method's own parameter order. onlyLocationRequests is fixed to
            // false.
            var ds = FullSearchDataSet(search, resultCount, owner, onlyActive, tgOnly, false, filterByTag);
            if (ds == null || ds.Tables.Count == 0)
                return new List<InstitutionVO>();

            var resultList = new List<InstitutionVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = PopulateVOWithAddress(dr);
                // Both chain lists are always created. ChainMembers stays empty, and
                // ChainProviders gets at most one entry per row.
                vo.ChainMembers = new ArrayList();
                vo.ChainProviders = new ArrayList();

                // The provider is a partial object: only its id, its name and an address holding
                // just the print name are filled.
                if (!(dr["Provider_ID_0012"] is DBNull))
                {
                    var provider = new InstitutionVO((Guid)dr["Provider_ID_0012"]);
                    provider.CompanyName = dr["Provider_NAME_0012"].ToString();
                    provider.Address = new AddressVO();
                    provider.Address.PrintName = dr["Provider_PRINTNAME_0011"].ToString();
                    vo.ChainProviders.Add(provider);
                }

                resultList.Add(vo);

                // resultCount caps the list on the client side as well as through @MaxResults.
                // With 10, mapping stops after the tenth row. With 0 or less, every returned row
                // is kept.
                if (resultCount > 0 && resultList.Count >= resultCount)
                    break;
            }
            return resultList;
        }

        public DataSet FullSearchDataSet(string search, int resultCount, UserVO owner, bool onlyActive, bool tgOnly, bool onlyLocationRequests, bool filterByTag)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@MaxResults", SqlDbType.Int, resultCount));
            parameters.Add(SqlHelper.createSqlParameter("@TgOnly", SqlDbType.Bit, tgOnly));
            parameters.Add(SqlHelper.createSqlParameter("@OnlyActive", SqlDbType.Bit, onlyActive));
            parameters.Add(SqlHelper.createSqlParameter("@OnlyLocationRequests", SqlDbType.Bit, onlyLocationRequests));

            if (owner != null)
                parameters.Add(SqlHelper.createSqlParameter("@OwnerId", SqlDbType.UniqueIdentifier, owner.Id));

            // StringHelper.SplitStringForFullText splits the search text, and each piece becomes a
            // numbered parameter @Text1, @Text2 and so on, in order. The procedure must declare as
            // many numbered parameters as the split can produce.
            int idx = 0;
            foreach (string text in Dalnetix.Core.StringHelper.SplitStringForFullText(search, 3))
            {
                idx++;
                // Size -1 passes each piece without a fixed length limit.
                parameters.Add(SqlHelper.createSqlStringParameter("@Text" + idx.ToString(), -1, text));
            }

            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));

            return SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_full_search", parameters.ToArray());
        }

        /// <summary>
        /// Searches for the AT variant by name, address, city, id, zip code and free text. The
        /// users and target groups are sent as lists built by buildIdListSQL. Each row is mapped
        /// with its address plus any profile columns.
        /// </summary>
        public List<InstitutionWithProfilesVO> SearchAT(string pName, string pAddress, string pCity, string pId, List<Guid> pUsers, string zipCode = null, string pSearchText = null, List<Guid> pTargetGroups = null)
        {
            var result = new List<InstitutionWithProfilesVO>();
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@Name", SqlDbType.NVarChar, pName));
            parameters.Add(SqlHelper.createSqlParameter("@Address", SqlDbType.NVarChar, pAddress));
            parameters.Add(SqlHelper.createSqlParameter("@City", SqlDbType.NVarChar, pCity));
            parameters.Add(SqlHelper.createSqlParameter("@Id", SqlDbType.NVarChar, pId));
            parameters.Add(SqlHelper.createSqlParameter("@UsersForTG", SqlDbType.NVarChar, buildIdListSQL(pUsers)));
            parameters.Add(SqlHelper.createSqlParameter("@ZipCode", SqlDbType.NVarChar, zipCode));
            parameters.Add(SqlHelper.createSqlParameter("@SearchText", SqlDbType.NVarChar, pSearchText));
            parameters.Add(SqlHelper.createSqlParameter("@TargetGroup", SqlDbType.NVarChar, buildIdListSQL(pTargetGroups)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_search_AT", parameters.ToArray());
            if (ds == null || ds.Tables.Count == 0)
                return result;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new InstitutionWithProfilesVO();
                // Uses the two-argument populateVO, so base fields are not filled. The address is
                // then read from the same row.
                populateVO(vo, dr);
                AddressDO.Instance.populateVO(vo.Address, dr);

                foreach (DataColumn dc in ds.Tables[0].Columns)
                {
                    // Created on the first column, so Profiles is non-null whenever the table has
                    // any columns, even when none of them are profile columns.
                    if (vo.Profiles == null) vo.Profiles = new List<Tuple<string, string>>();
                    // Only columns whose names start with lowercase df_ are treated as profiles,
                    // since the check is case-sensitive. The prefix is cut off, so a column
                    // df_Color with value red becomes the pair (Color, red), and a DBNull value
                    // becomes an empty string.
                    if (dc.ColumnName.StartsWith("df_"))
                    {
                        string columnName = dc.ColumnName.Remove(0, 3);
                        vo.Profiles.Add(new Tuple<string, string>(columnName, dr[dc].ToString()));
                    }
                }

                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Merges the institution toDie into toLive in the database. The flag asks the procedure to
        /// keep the deleted record's first id number.
        /// </summary>
        public void MergeWith(InstitutionVO toLive, InstitutionVO toDie, bool preserveDeletedIdNo1 = false)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION_TO_LIVE", SqlDbType.UniqueIdentifier, getParameterValue(toLive)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION_TO_DIE", SqlDbType.UniqueIdentifier, getParameterValue(toDie)));
            parameters.Add(SqlHelper.createSqlParameter("@PRESERVE_DELETED_IDNO1", SqlDbType.Bit, preserveDeletedIdNo1));
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_merge_duplicit", parameters.ToArray());
        }

        /// <summary>
        /// Returns a map from entity name to the number the procedure reports for this institution.
        /// An empty map is returned when no table comes back.
        /// </summary>
        public Dictionary<string, int> EntityInfo(InstitutionVO institution)
        {
            SqlParameter param = SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, getParameterValue(institution));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_entityInfo", new[] { param });
            if (ds == null || ds.Tables.Count == 0)
                return new Dictionary<string, int>();

            var result = new Dictionary<string, int>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Dictionary.Add throws ArgumentException if two rows share an Entity name. Each
                // Result must be a SQL int so that the cast to int works.
                result.Add((string)row["Entity"], (int)row["Result"]);
            }
            return result;
        }

        /// <summary>
        /// Marks the institution as deleted through the logical-delete procedure. An empty login
        /// name is sent as null.
        /// </summary>
        public void DeleteLogical(InstitutionVO institution, UserVO changeUser)
        {
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, getParameterValue(institution)),
                SqlHelper.createSqlStringParameter("@CHANGEUSER", 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName)
            };
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_logicalDelete", parameters);
        }

        public List<InstitutionVO> FindByColumnValue(string columnName, object value)
        {
            // A null value is rejected before any call. The value goes through getParameterValue
            // and is sent as unbounded NVarChar, together with the column name to match.
            if (value == null)
                throw new ArgumentNullException("value", "Value must be provided");


            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ColumnName", SqlDbType.VarChar, 100, columnName),
                SqlHelper.createSqlParameter("@Value", SqlDbType.NVarChar, -1, getParameterValue(value))
            };
            var ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_Column", parameters);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return new List<InstitutionVO>();

            // Every row is mapped through PopulateVOWithAddress, so each result carries an address
            // and a geo unit.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(PopulateVOWithAddress).ToList();
        }
        
        /// <summary>
        /// Maps a row into a new institution whose address and the address's geo unit both exist
        /// and are filled from the same row. The null-coalescing steps guarantee each nested object
        /// exists before its DO writes into it.
        /// </summary>
        private InstitutionVO PopulateVOWithAddress(DataRow row)
        {
            var vo = new InstitutionVO();
            populateVO(vo, row);
            // Keeps the address populateVO created from ID_0011_ADDRESS, or creates an empty one
            // when the row had none.
            vo.Address = vo.Address ?? new AddressVO();
            AddressDO.Instance.populateVO(vo.Address, row);
            vo.Address.GeoUnit = vo.Address.GeoUnit ?? new GeoUnitVO();
            GeoUnitDO.Instance.populateVO(vo.Address.GeoUnit, row);
            return vo;
        }

        /// <summary>
        /// Returns the institutions that the procedure reports as changed relative to the given
        /// date, each with address and geo unit. The result is empty, not null, when no table comes
        /// back.
        /// </summary>
        public List<InstitutionVO> FindChangedInstitutions(DateTime date)
        {
            var parameters = new[] { SqlHelper.createSqlParameter("@ChangeDate", SqlDbType.DateTime, getParameterValue(date)) };
            var ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_by_changedate", parameters);
            if (ds == null || ds.Tables.Count == 0)
                return new List<InstitutionVO>();

            return ds.Tables[0].Rows.Cast<DataRow>().Select(PopulateVOWithAddress).ToList();
        }

        /// <summary>
        /// Builds a relation map around one institution for one owner, merging rows that share an
        /// Id into one node. The node type comes from the first relation seen, flags are combined,
        /// importance is summed and the highest rating is kept.
        /// </summary>
        public List<welvolor.dalnetix.Core.Values.RelationMap.GeneralNodeDto> FindRelations(InstitutionVO institution, UserVO owner)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@InstitutionId", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(institution)));
            parameters.Add(SqlHelper.createSqlParameter("@OwnerId", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(owner)));
            var ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_relations", parameters);

            var result = new List<welvolor.dalnetix.Core.Values.RelationMap.GeneralNodeDto>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                welvolor.dalnetix.Core.Values.RelationMap.RelationType relationType;
                // RelationType is parsed ignoring case. A row with a name that does not parse is
                // logged and skipped, and the remaining rows are still processed.
                if (!Enum.TryParse((string)row["RelationType"], true, out relationType))
                {
                    Log.Warning("Unkown relation type: '{0}' for id: '{1}' and owner '{2}'", row["RelationType"], institution.Id, owner.Id);
                    continue;
                }
                Guid id = (Guid)row["Id"];
                string label = (string)row["Label"];
                // The column must hold a SQL real (a .NET float), which is widened to double for
                // summing.
                double importance = (float)row["Importance"];
                welvolor.dalnetix.Core.Values.RelationMap.NodeRating rating;
                // The parse result is not checked, so an unreadable rating leaves rating at the
                // enum's default value.
                Enum.TryParse(row["Rating"].ToString(), true, out rating);
                // Looks up an existing node with the same id, so each id appears only once in the
                // result.
                var item = result.Find(r => r.Id == id);
                if (item == null)
                {
                    // The first relation seen for an id picks the node class: person nodes for
                    // contact persons and loyalty card holders, institution nodes for
                    // contact-person-for and pharmacy, and user nodes for the two target-group
                    // relations. Any other type is logged and the row is dropped.
                    switch (relationType)
                    {
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.ContactPerson:
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.LoyaltyCardHolder:
                            item = new welvolor.dalnetix.Core.Values.RelationMap.PersonNodeDto(id, label);
                            break;
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.ContactPersonFor:
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.Pharmacy:
                            item = new welvolor.dalnetix.Core.Values.RelationMap.InstitutionNodeDto(id, label);
                            break;
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.TargetGroup:
                        case welvolor.dalnetix.Core.Values.RelationMap.RelationType.OutOfTargetedGroup:
                            item = new welvolor.dalnetix.Core.Values.RelationMap.UserNodeDto(id, label);
                            break;
                        default:
                            Log.Warning("Not implemented relation type '{0}' for id: '{1}' and owner '{2}'", relationType, institution.Id, owner.Id);
                            continue;
                    }
                    result.Add(item);
                }
                // Relations are OR-combined and importances added. Rows for one id with
                // ContactPerson at 0.5 and Pharmacy at 1.5 give one person node with both flags
                // and importance 2.0.
                item.Relation |= relationType;
                item.Importance += importance;
                // Keeps the highest rating seen across the node's rows, using the enum's ordering.
                if (item.Rating < rating)
                    item.Rating = rating;
            }
            return result;
        }

        /// <summary>
        /// Runs the overview procedure. Its first table refreshes the passed institution in place,
        /// and its second table becomes the list of related entities.
        /// </summary>
        public List<welvolor.dalnetix.Core.Values.RelationMap.GeneralEntityDto> GetOverview(InstitutionVO institution, UserVO owner)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@InstitutionId", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(institution)));
            parameters.Add(SqlHelper.createSqlParameter("@OwnerId", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(owner)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_overview", parameters);
            // With fewer than two tables, an empty list is returned and institution is not
            // modified.
            if (ds.Tables.Count < 2)
                return new List<welvolor.dalnetix.Core.Values.RelationMap.GeneralEntityDto>();

            // When present, the first table's first row fills institution with base fields and
            // then its address, from that same row.
            if (ds.Tables[0].Rows.Count > 0)
            {
                populateVO(institution, ds.Tables[0].Rows[0], true);
                AddressDO.Instance.populateVO(institution.Address, ds.Tables[0].Rows[0]);
            }
            // Each row of the second table becomes an entity. BeType must be an int and is mapped
            // through GetEntityType. Descr goes through ToString, so null gives an empty string,
            // and LogDate goes through getDateTimeValue.
            return ds.Tables[1].Rows.Cast<DataRow>().Select(dr => new welvolor.dalnetix.Core.Values.RelationMap.GeneralEntityDto()
            {
                Id = (Guid)dr["Id"],
                Label = (string)dr["Label"],
                Description = dr["Descr"].ToString(),
                EntityType = welvolor.dalnetix.Core.Values.RelationMap.GeneralEntityDto.GetEntityType((int)dr["BeType"]),
                LogDate = getDateTimeValue(dr["LogDate"])
            }).ToList();
        }

        /// <summary>
        /// Returns the raw DataSet the procedure builds for this institution and print template.
        /// Both ids go through getParameterValue.
        /// </summary>
        public DataSet BuildDictionaryForReplacements(InstitutionVO institutionVO, welvolor.dalnetix.Core.Values.PrintTemplateVO template)
        {
            var paramsList = new List<SqlParameter>();
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, getParameterValue(institutionVO)));
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0150_PRINTTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(template)));

            return SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_BuildDictionaryForReplacements", paramsList.ToArray());
        }

        /// <summary>
        /// Deletes the institution's workplace records through a dedicated procedure, recording the
        /// changing user with an empty login name sent as null.
        /// </summary>
        public void DeleteWorkplaces(Guid institutionId, UserVO changeUser)
        {
            var paramsList = new List<SqlParameter>();
            paramsList.Add(SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, institutionId));
            paramsList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("") ? null : changeUser.LoginName)));

            // Execute the stored proc and put results into a DataSet 
            SqlHelper.ExecuteNonQuery("proc_T0012_INSTITUTION_delete_wpls", paramsList.ToArray());
        }

        /// <summary>
        /// Lists the persons of one institution using the caller's column selection.
        /// BuildColumnListsForPersInstSearch splits the selection into the plain column string and,
        /// through its out argument, the profile columns.
        /// </summary>
        public DataSet SearchPersons(InstitutionVO pInstitution, List<string> columnList)
        {
            var locListProfilesColumns = new List<string>();
            var columnsQueryString = BuildColumnListsForPersInstSearch(columnList, out locListProfilesColumns);

            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(pInstitution)));
            parameters.Add(SqlHelper.createSqlParameter("@column_list", SqlDbType.VarChar, -1, columnsQueryString));
            // The profile columns are comma-joined, or sent as null when none were requested, as
            // in the extended search.
            parameters.Add(SqlHelper.createSqlParameter("@profiles_column_list", SqlDbType.VarChar, -1, locListProfilesColumns.Count == 0 ? null : String.Join(",", locListProfilesColumns.ToArray())));

            DataSet result = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_search_persons", parameters.ToArray());
            return result;
        }

        /// <summary>
        /// Returns the raw DataSet of institution ids from a procedure that takes no parameters.
        /// </summary>
        public DataSet ListInstitutionsIdsDataset()
        {
            return SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_list_Ids");
        }

        public void GetCustomDisplayName(Guid institutionId, string institutionDisplayNameQuery, out string displayName, out string toolTip)
        {
            // Both outputs start as empty strings, so they keep that value when the query returns
            // no table, no row or too few columns.
            displayName = "";
            toolTip = "";
            List<SqlParameter> paramsList = new List<SqlParameter>();
            paramsList.Add(SqlHelper.createSqlParameter("@InstitutionId", SqlDbType.UniqueIdentifier, institutionId));
            DataSet returnDS = SqlHelper.ExecuteDataset(institutionDisplayNameQuery,
                paramsList,
                CommandType.Text);
            if (returnDS.Tables.Count > 0)
            {
                if (returnDS.Tables[0].Rows.Count > 0)
                {
                    DataRow locRow = returnDS.Tables[0].Rows[0];
                    // A one-column result fills only displayName. Columns beyond the second are
                    // ignored.
                    if (locRow.Table.Columns.Count > 0)
                    {
                        displayName = locRow[0].ToString();
                    }
                    if (locRow.Table.Columns.Count > 1)
                    {
                        toolTip = locRow[1].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Checks through the address-tag procedure whether the institution is tagged for the user.
        /// </summary>
        public bool IsInUserTags(Guid userId, Guid institutionId)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, institutionId));

            // A null scalar counts as 0. Any positive count means the institution is in the user's
            // tags, and 0 or a negative value means it is not.
            return Convert.ToInt32(SqlHelper.ExecuteScalar("proc_T0008_ADDRESSTAG_checkInstitutionForUser", parameters) ?? 0) > 0;
        }
    }
}
