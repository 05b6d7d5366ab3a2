/*
 * Reads and writes person records through SQL Server stored procedures and turns result rows into
 * PersonVO objects or hands back raw DataSets. Callers reach it through the lazily created
 * Instance. Each query method packs its arguments into SqlParameter objects, runs one procedure
 * through SqlHelper, and either returns the DataSet or maps rows with populateVO. Most readers
 * here and SyncSave(DataRow) share populateVO, while the workplace, address, institution, type and
 * org-unit parts of the same rows go to the matching DO singletons. Both save methods read the
 * person's id back from an InputOutput parameter after the procedure runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Seltevan.Common.Utils;
using Microsoft.Data.SqlClient;
using TelsaVio.Shared;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using Serilog;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.SearchObjects;
using welvolor.dalnetix.Core.Values.RelationMap;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Builds on BaseDO, which supplies the shared helpers used below: populateValidity,
    /// populateBaseValueObject, populateId, nullIfBlank, getParameterValue, buildIdListSQL,
    /// getDateTimeValue and COMMAND_TIMEOUT.
    /// </summary>
    public class PersonDO : BaseDO
    {
        /// <summary>
        /// Static logger tagged with this class as its source context. FindRelations writes its
        /// warnings about relation rows it skips through it.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<PersonDO>();

        /// <summary>
        /// Holds the single shared instance. It stays null until Instance is first read.
        /// </summary>
        private static PersonDO _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object on every later access.
        /// It is the only way to get one, because the constructor is private.
        /// </summary>
        public static PersonDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PersonDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so other code cannot create extra instances alongside the one held in
        /// _instance.
        /// </summary>
        private PersonDO()
            : base()
        {
        }

        #region helper methods
        /// <summary>
        /// Flattens the search object's contact-hour entries into one semicolon-separated string of
        /// day/from/to triples. Each value is written with its own ToString text. Example: entries
        /// (day 1, from 8, to 12) and (day 3, from 13, to 17) give "1;8;12;3;13;17". There is no
        /// trailing separator, so a reader must split the text and take the parts three at a time.
        /// </summary>
        private string builListContactHours(PersonSearchVO pVo)
        {
            StringBuilder cond = new StringBuilder();

            // An empty list returns an empty string. Both search methods pass the result through
            // nullIfBlank before binding it to @CONTACTHOURS_0018.
            if (pVo.ContactHours.Count == 0)
                return cond.ToString();

            for (int i = 0; i < pVo.ContactHours.Count; i++)
            {
                welvolor.dalnetix.Core.Values.ContactHoursDayDetailsVO vo = pVo.ContactHours[i];
                // A ";" goes in front of every entry except the first, which keeps the entries
                // separated without a leading or trailing separator.
                if (i > 0)
                {
                    cond.Append(";");
                }
                cond.Append(vo.DayNo);
                cond.Append(";");
                cond.Append(vo.TimeFrom);
                cond.Append(";");
                cond.Append(vo.TimeTo);
            }
            return cond.ToString();
        }
        #endregion

        /// <summary>
        /// Copies one result row into a PersonVO. It first calls populateValidity with the person
        /// suffix, then walks every column of the row. Columns this switch does not know are
        /// ignored. Because of that, rows that also carry workplace, address, institution, type or
        /// relation columns can be passed here and to the other DOs' populate methods in turn.
        /// Callers that pass populateBaseVO = true also get the base fields filled, and the VO is
        /// marked loaded.
        /// </summary>
        public void populateVO(PersonVO vo, DataRow dr, bool populateBaseVO = false)
        {
            populateValidity(vo, dr, "0010");

            foreach (DataColumn column in dr.Table.Columns)
            {
                // DBNull columns are skipped completely. A null in the database therefore leaves
                // the VO's existing value or default in place and does not clear it.
                if (dr[column] != DBNull.Value)
                {
                    // Base-object columns are handed to populateBaseValueObject for every non-null
                    // column before the person-specific switch runs. This only happens when the
                    // caller asks for a full load.
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }
                    switch (column.ColumnName)
                    {
                        case "ID_0010":
                            // The cast needs the column to hold a uniqueidentifier. Any other
                            // stored type throws InvalidCastException here.
                            vo.Id = (Guid)dr[column];
                            break;
                        case "TITLE1_0010":
                            vo.TitleBefore = dr[column].ToString();
                            break;
                        case "TITLE2_0010":
                            vo.TitleAfter = dr[column].ToString();
                            break;
                        case "FNAME_0010":
                            vo.FirstName = dr[column].ToString();
                            break;
                        case "MNAME_0010":
                            vo.MiddleName = dr[column].ToString();
                            break;
                        case "LNAME_0010":
                            vo.LastName = dr[column].ToString();
                            break;
                        case "SORTNAME_0010":
                            vo.SortName = dr[column].ToString();
                            break;
                        case "PRINTNAME_0010":
                            vo.PrintName = dr[column].ToString();
                            break;
                        case "IDNO1_0010":
                            vo.IdNo1 = dr[column].ToString();
                            break;
                        case "IDNO2_0010":
                            vo.IdNo2 = dr[column].ToString();
                            break;
                        case "IDNO3_0010":
                            vo.IdNo3 = dr[column].ToString();
                            break;
                        case "ID_0023_PERSONTYPE":
                            // Only the type id is set, and the rest of PersonTypeVO stays empty.
                            // listAllUsers fills the remaining type fields from the same row
                            // through TypeDO afterwards.
                            vo.Type = new PersonTypeVO((Guid)dr[column]);
                            break;
                        case "PDAGREE_0010":
                            // Equals(true) is true only when the column holds a boxed bool true,
                            // which is how a bit column arrives. Any other value, including an
                            // integer 1, gives false.
                            vo.PDAgree = dr[column].Equals(true);
                            break;
                        case "PDAGREEDATE_0010":
                            vo.PDAgreeDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
                            break;
                        case "GENDER_0010":
                            // The stored gender code is mapped case-insensitively. "M" or "m"
                            // gives Male, "F" or "f" gives Female, and anything else gives
                            // Unknown.
                            vo.Gender = mapGenderKey(dr[column].ToString());
                            break;
                        case "BIRTHDATE_0010":
                            vo.BirthDate = getDateTimeValue(dr[column]);
                            break;
                        case "RC_0010":
                            vo.BirthNumber = dr[column].ToString();
                            break;
                        case "ICO_0010":
                            vo.Ico = dr[column].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
            // IsLoaded mirrors the populateBaseVO flag. Rows read in the short form (List,
            // SearchAT, loadManager) produce objects that report themselves as not loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Builds the full parameter set for the extended person search procedure and runs it with
        /// a 600-second timeout. It covers person, profile, visit, target, segmentation and message
        /// filters plus the result column lists. It changes some of its inputs: columnList and the
        /// profile search lists can gain entries when the advanced last-visit profile filter is
        /// active. The method returns the procedure's DataSet without mapping it.
        /// </summary>
        public DataSet search(List<string> columnList, PersonSearchVO personSearchObj, ProfileSearchVO profilesSearchObj, VisitSearchVO visitSearchObj, TargetSearchVO targetSearchObj, MessageSearchVO messageSearchVO, SegmentationSearchVO segmentationSearchObj, bool searchTopClients, UserVO user, bool displayOnlyPrimaryWorkplace, OrgUnitVO selectedOrgUnit, bool filterByTag)
        {
            // Joins the district IdNo1 values as quoted, comma-separated text. Example: districts
            // with IdNo1 "A1" and "B2" give "'A1','B2'". An empty district list gives "", which
            // goes through getParameterValue. The shorter search overload sends
            // buildIdListSQL(Districts) instead.
            String geounitId_list = personSearchObj.Districts.Aggregate("", (current, vo) => current + ((current.Equals("") ? "" : ",") + "'" + vo.IdNo1 + "'"));

            List<SqlParameter> parList = new List<SqlParameter>();

            //Person             
            parList.Add(SqlHelper.createSqlParameter("@FNAME_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.FirstName)));
            parList.Add(SqlHelper.createSqlParameter("@LNAME_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.LastName)));
            parList.Add(SqlHelper.createSqlParameter("@CITY", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.City)));
            parList.Add(SqlHelper.createSqlParameter("@ZIP", SqlDbType.NVarChar, 20, nullIfBlank(personSearchObj.Zip)));
            parList.Add(SqlHelper.createSqlParameter("@RC_ICO", SqlDbType.NVarChar, 20, nullIfBlank(personSearchObj.RC_ICO)));
            parList.Add(SqlHelper.createSqlParameter("@TITLE_0010", SqlDbType.NVarChar, 75, nullIfBlank(personSearchObj.AddressLine1)));
            parList.Add(SqlHelper.createSqlParameter("@GEOUNIT_list", SqlDbType.VarChar, -1, getParameterValue(geounitId_list)));
            //Personal Entity -part 1
            parList.Add(SqlHelper.createSqlParameter("@SEARCH_ALSOINSPEC2", SqlDbType.Bit, personSearchObj.SearchAlsoSpec2));
            parList.Add(SqlHelper.createSqlParameter("@SEARCH_ALSOINSPEC3", SqlDbType.Bit, personSearchObj.SearchAlsoSpec3));
            parList.Add(SqlHelper.createSqlParameter("@SPEC1_list", SqlDbType.VarChar, -1, buildIdListSQL(personSearchObj.Specializations)));

            // The person-type list is the only id list here built with the extra true argument to
            // buildIdListSQL. The shorter search overload does the same for the person types.
            parList.Add(SqlHelper.createSqlParameter("@PERSTYPE_list", SqlDbType.VarChar, -1, buildIdListSQL(personSearchObj.PersonTypes, true)));

            // Number of person or workplace
            parList.Add(SqlHelper.createSqlParameter("@PERSON_IDNO1", SqlDbType.NVarChar, 100, nullIfBlank(personSearchObj.IdNo1_0010)));
            parList.Add(SqlHelper.createSqlParameter("@INSTITUTION_IDNO1", SqlDbType.NVarChar, 100, nullIfBlank(personSearchObj.IdNo1_0012)));
            parList.Add(SqlHelper.createSqlParameter("@INSTITUTION_IDNO2", SqlDbType.NVarChar, 100, nullIfBlank(personSearchObj.IdNo2_0012)));

            //Alternative address
            parList.Add(SqlHelper.createSqlParameter("@INCLUDE_INACTIVE_ADDRESSES", SqlDbType.Bit, personSearchObj.IncludeInactiveAdresses));
            //Contact hours
            parList.Add(SqlHelper.createSqlParameter("@CONTACTHOURS_0018", SqlDbType.VarChar, nullIfBlank(builListContactHours(personSearchObj))));

            // Profile
            var DynFldItemVOs = profilesSearchObj.DynFldItemVOs;
            var ItemValueRelationVOs = profilesSearchObj.ItemValueRelationVOs;
            // A fresh DynFldItemDO is used only to turn the item/value relations into the value,
            // relation and type list strings the procedure expects.
            DynFldItemDO bl = new DynFldItemDO();

            // The four profile list parameters are built here, before the advanced last-visit
            // block below adds to the same lists. Entries added in that block therefore reach this
            // call only through the CONDITION_DF_ column they put into columnList.
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_DFITEM_list", SqlDbType.VarChar, buildIdListSQL(DynFldItemVOs)));
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_DVALUES_list", SqlDbType.VarChar, bl.buildValueListSQL(ItemValueRelationVOs)));
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_RELATION_list", SqlDbType.VarChar, bl.buildRelationListSQL(ItemValueRelationVOs)));
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_DTYPES_list", SqlDbType.VarChar, bl.buildTypeListSQL(ItemValueRelationVOs)));
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_PROFILESCONDITIONSAPPLIEDTOGETHER", SqlDbType.Bit, profilesSearchObj.ProfilesConditionsApplyTogether));
            parList.Add(SqlHelper.createSqlParameter("@PROFILES_TEXTPLAIN_0070", SqlDbType.VarChar, profilesSearchObj.Note));



            // All three conditions must hold: the flag is set, a profile item id is present, and
            // at least one value is given. Only then is the last-visit profile item added, with
            // one value relation per requested value.
            if (visitSearchObj.FilterByProfileFromAdvancedLastVisit && visitSearchObj.FilterByProfileIdFromAdvancedLastVisit != null && visitSearchObj.FilterByProfileValuesFromAdvancedLastVisit.Count > 0)
            {
                var dfIvoAdv = new DynFldItemVO(visitSearchObj.FilterByProfileIdFromAdvancedLastVisit.Value);
                DynFldItemVOs.Add(dfIvoAdv);
                foreach (string val in visitSearchObj.FilterByProfileValuesFromAdvancedLastVisit)
                {
                    // Each value relation gets a newly generated id and points back at the same
                    // DynFldItemVO, so all the values are tied to the one profile item.
                    ItemValueRelationVOs.Add(new DynFldItemVO.ItemValueRelation(Guid.NewGuid()) { Value = val, DynFldItem = dfIvoAdv });
                }

                // The item's id is added to columnList with a CONDITION_DF_ prefix, so the loops
                // below route it into @condition_column_list.
                if (!columnList.Contains(dfIvoAdv.Id.ToString()))
                    columnList.Add("CONDITION_DF_" + dfIvoAdv.Id.ToString());
            }

            // Visit part
            if (visitSearchObj.UseDateTimeCondition == true)
            {
                if (visitSearchObj.From.Equals(DateTime.MinValue.Date) == false)
                {
                    parList.Add(SqlHelper.createSqlParameter("@VISIT_DATEFROM_0200", SqlDbType.DateTime, visitSearchObj.From));
                }
                else
                {
                    parList.Add(SqlHelper.createSqlParameter("@VISIT_DATEFROM_0200", SqlDbType.DateTime, null));
                }

                if (visitSearchObj.To.Equals(DateTime.MaxValue.Date) == false)
                {
                    parList.Add(SqlHelper.createSqlParameter("@VISIT_DATETO_0200", SqlDbType.DateTime, visitSearchObj.To));
                }
                else
                {
                    parList.Add(SqlHelper.createSqlParameter("@VISIT_DATETO_0200", SqlDbType.DateTime, null));

                }
            }
            else
            {
                parList.Add(SqlHelper.createSqlParameter("@VISIT_DATEFROM_0200", SqlDbType.DateTime, null));
                parList.Add(SqlHelper.createSqlParameter("@VISIT_DATETO_0200", SqlDbType.DateTime, null));

            }
            parList.Add(SqlHelper.createSqlParameter("@VISIT_USER_list", SqlDbType.VarChar, buildIdListSQL(visitSearchObj.VisitedBy)));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_FREQUENCYCONDITIONS", SqlDbType.VarChar, visitSearchObj.FreqConditionText));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHFREQUENCYCOUNT", SqlDbType.Bit, visitSearchObj.SearchFrequencyCount));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHLASTVISITDATE", SqlDbType.Bit, visitSearchObj.SearchLastVisitDate));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_NOTE_TEXT_0301", SqlDbType.NVarChar, visitSearchObj.Note));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_RED", SqlDbType.Bit, visitSearchObj.FilterRedDaysFromLastVisit));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_BLUE", SqlDbType.Bit, visitSearchObj.FilterBlueDaysFromLastVisit));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_FILTER_GREEN", SqlDbType.Bit, visitSearchObj.FilterGreenDaysFromLastVisit));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_ACTIVITYTYPES", SqlDbType.NVarChar, buildIdListSQL(visitSearchObj.ActivityTypes)));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHOWNER", SqlDbType.Bit, visitSearchObj.SearchLastVisitName));
            parList.Add(SqlHelper.createSqlParameter("@VISIT_SEARCHNONVISITED", SqlDbType.Bit, visitSearchObj.SearchNotVisited));

            // Target part
            parList.Add(SqlHelper.createSqlParameter("@SEARCHTOPCLIENTS", SqlDbType.Bit, searchTopClients));
            // The current user's id and the selected org unit are sent so the procedure can scope
            // results. A missing org unit is sent as a null Guid.
            parList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, user.Id));
            // The primary-workplace flag goes as TinyInt 1 or 0 instead of a Bit.
            parList.Add(SqlHelper.createSqlParameter("@ONLY_PRIMARY_WORKPLACE", SqlDbType.TinyInt, displayOnlyPrimaryWorkplace ? 1 : 0));
            parList.Add(SqlHelper.createSqlParameter("@SELECTED_BU", SqlDbType.UniqueIdentifier, selectedOrgUnit != null ? selectedOrgUnit.Id : (Guid?)null));
            // Target owners are listed by their UserId property through buildIdList, not by the
            // objects' own ids.
            parList.Add(SqlHelper.createSqlParameter("@TG_OWNERS", SqlDbType.VarChar, buildIdList(targetSearchObj.TGOwners, "UserId")));

            // Search profiles
            var profilesColumns = new List<string>();
            var conditionColumns = new List<string>();

            // The first pass picks out profile columns. Any entry starting with DF_ has every
            // "DF_" removed and is wrapped in single quotes. Example: "DF_abc" becomes "'abc'".
            // CONDITION_DF_ entries do not start with DF_, so they are not taken here.
            foreach (var itemOriginal in columnList)
            {
                if (itemOriginal.StartsWith("DF_"))
                {
                    var item = itemOriginal.Replace("DF_", "");
                    if (profilesColumns.IndexOf(item) == -1)
                        profilesColumns.Add("'" + item + "'");
                }
            }

            // The second pass collects CONDITION_DF_ entries in the same quoted form. Example:
            // "CONDITION_DF_xyz" becomes "'xyz'".
            foreach (var itemOriginal in columnList)
            {
                if (itemOriginal.StartsWith("CONDITION_DF_"))
                {
                    var item = itemOriginal.Replace("CONDITION_DF_", "");
                    conditionColumns.Add("'" + item + "'");
                }
            }

            var column_list = new StringBuilder();

            // Every other column name is passed through with a trailing comma, unless
            // BaseVO.SearchSkippedColumns lists it. Example: ["PERSON_SORTNAME", "DF_abc"] adds
            // only "PERSON_SORTNAME,".
            foreach (var item in columnList)
            {
                if (!item.StartsWith("DF_") && !item.StartsWith("CONDITION_DF_") && !BaseVO.SearchSkippedColumns.Contains(item))
                    column_list.Append(item + ",");
            }

            // More than 40 profile columns stops the search with a BaseException before anything
            // is sent to the database.
            if (profilesColumns.Count > 40)
            {
                throw new BaseException("Max profiles columns is 40 !!!");
            }

            // GEOUNIT_IDNO2 is appended to every request, so column_list is never empty at the
            // trim below. Example: "PERSON_SORTNAME," becomes "PERSON_SORTNAME,GEOUNIT_IDNO2," and
            // then "PERSON_SORTNAME,GEOUNIT_IDNO2".
            column_list.Append("GEOUNIT_IDNO2,");

            // Removes the single trailing comma left by the append pattern above.
            if (column_list.Length > 0)
                column_list.Remove(column_list.Length - 1, 1);

            parList.Add(SqlHelper.createSqlParameter("@column_list", SqlDbType.VarChar, -1, column_list.ToString()));
            // Empty profile or condition column lists are sent as null, not as an empty string.
            parList.Add(SqlHelper.createSqlParameter("@profiles_column_list", SqlDbType.VarChar, profilesColumns.Count == 0 ? null : String.Join(",", profilesColumns.ToArray())));
            parList.Add(SqlHelper.createSqlParameter("@condition_column_list", SqlDbType.VarChar, conditionColumns.Count == 0 ? null : String.Join(",", conditionColumns.ToArray())));


            // Builds the targeted org units the same way as the district list, but from their Guid
            // ids. Example: two units give "'<id1>','<id2>'", and no units give "".
            String targetBU_id_list = targetSearchObj.TargetedBU.Aggregate("", (current, obj) => current + ((current.Equals("") ? "" : ",") + "'" + obj.Id.ToString() + "'"));

            parList.Add(SqlHelper.createSqlParameter("@TARGET_BU_list", SqlDbType.VarChar, 1000, targetBU_id_list));
            parList.Add(SqlHelper.createSqlParameter("@TARGET_cycle", SqlDbType.VarChar, 100, targetSearchObj.CycleTarget.ToString()));
            parList.Add(SqlHelper.createSqlParameter("@TARGET_show_only_targeted", SqlDbType.Bit, targetSearchObj.OnlyTargeted ? 1 : 0));
            parList.Add(SqlHelper.createSqlParameter("@TARGET_SHOW_INACTIVE", SqlDbType.Bit, targetSearchObj.ShowAlsoInactive ? 1 : 0));

            //if user wants to do segmentation for all records, we need to save results of search to temp table and call segmenation
            if (segmentationSearchObj != null && segmentationSearchObj.RunSegmentation == true)
            {
                parList.Add(SqlHelper.createSqlParameter("@save_searched_persons_for_segmentator", SqlDbType.Bit, 1));
            }

            parList.Add(SqlHelper.createSqlParameter("@FilterByMessages", SqlDbType.Bit, messageSearchVO.FilterByMessages));
            parList.Add(SqlHelper.createSqlParameter("@UnreadMessages", SqlDbType.Bit, messageSearchVO.UnreadMessages));
            parList.Add(SqlHelper.createSqlParameter("@InfoMessages", SqlDbType.Bit, messageSearchVO.InfoMessages));
            parList.Add(SqlHelper.createSqlParameter("@WithButtonsMessages", SqlDbType.Bit, messageSearchVO.WithButtonsMessages));
            parList.Add(SqlHelper.createSqlParameter("@ReadMessages", SqlDbType.Bit, messageSearchVO.ReadMessages));
            parList.Add(SqlHelper.createSqlParameter("@MessageDateFrom", SqlDbType.DateTime, getParameterValue(messageSearchVO.MessageDateFrom)));
            parList.Add(SqlHelper.createSqlParameter("@MessageDateTo", SqlDbType.DateTime, getParameterValue(messageSearchVO.MessageDateTo)));
            parList.Add(SqlHelper.createSqlParameter("@MessageResultUsers_list", SqlDbType.NVarChar, buildIdListSQL(messageSearchVO.MessageResultUsers)));
            // A null SearchMessages collection passes null into buildIdListSQL because of the ?.
            // operator. Otherwise the message ids are projected and listed.
            parList.Add(SqlHelper.createSqlParameter("@SearchMessages_list", SqlDbType.NVarChar, buildIdListSQL(messageSearchVO.SearchMessages?.Select(m => m.Id))));
            parList.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));

            // A fixed 600-second timeout is used here instead of COMMAND_TIMEOUT.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_search_extD", parList, CommandType.StoredProcedure, 600);

            return ds;
        }

        /// <summary>
        /// Simpler person search with eight fixed parameters, run with COMMAND_TIMEOUT. The array
        /// size must match the number of assignments below. One more parameter without enlarging
        /// the array throws IndexOutOfRangeException at the ninth i++.
        /// </summary>
        public DataSet search(PersonSearchVO pSearchObj)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[8];
            parameters[i++] = SqlHelper.createSqlParameter("@FNAME_0010", SqlDbType.NVarChar, 75, nullIfBlank(pSearchObj.FirstName));
            parameters[i++] = SqlHelper.createSqlParameter("@LNAME_0010", SqlDbType.NVarChar, 75, nullIfBlank(pSearchObj.LastName));
            // Here the districts go through buildIdListSQL with a 4000-character limit, not
            // through the quoted IdNo1 list used by the extended search.
            parameters[i++] = SqlHelper.createSqlParameter("@GEOUNIT_list", SqlDbType.VarChar, 4000, buildIdListSQL(pSearchObj.Districts));
            parameters[i++] = SqlHelper.createSqlParameter("@SPEC1_list", SqlDbType.VarChar, 4000, buildIdListSQL(pSearchObj.Specializations));
            parameters[i++] = SqlHelper.createSqlParameter("@PERSTYPE_list", SqlDbType.VarChar, 4000, buildIdListSQL(pSearchObj.PersonTypes, true));
            parameters[i++] = SqlHelper.createSqlParameter("@ADDLINE1_0011", SqlDbType.NVarChar, 200, nullIfBlank(pSearchObj.AddressLine1));
            parameters[i++] = SqlHelper.createSqlParameter("@CITY_0011", SqlDbType.NVarChar, 250, nullIfBlank(pSearchObj.City));
            parameters[i++] = SqlHelper.createSqlParameter("@CONTACTHOURS_0018", SqlDbType.VarChar, 4000, nullIfBlank(builListContactHours(pSearchObj)));

            return SqlHelper.ExecuteDataset("proc_T0010_PERSON_search", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Runs the finance search for one person or institution id with contract and expense
        /// filters, using a 600-second timeout. The twelve slots are filled in order through i++,
        /// so the array size and the assignments must stay in step. The method also changes csVO:
        /// dates earlier than the floor below are written back into it.
        /// </summary>
        public DataSet searchFinance(IValueObject pVO, ContractSearchVO csVO)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[12];
            parameters[i++] = SqlHelper.createSqlParameter("@PERSON_INSTITUTION", SqlDbType.UniqueIdentifier, pVO.Id);
            // No business unit means a null @BUM, so the parameter is always present.
            if (csVO.Bu != null)
            {
                parameters[i++] = SqlHelper.createSqlParameter("@BUM", SqlDbType.UniqueIdentifier, csVO.Bu.Id);
            }
            else
            {
                parameters[i++] = SqlHelper.createSqlParameter("@BUM", SqlDbType.UniqueIdentifier, null);
            }
            parameters[i++] = SqlHelper.createSqlStringParameter("@COTYPE_list", 8000, this.buildIdListSQL(csVO.Types));
            parameters[i++] = SqlHelper.createSqlStringParameter("@COSTATE_list", 8000, this.buildIdListSQL(csVO.States));
            parameters[i++] = SqlHelper.createSqlStringParameter("@COSTCENTER_list", 8000, this.buildIdListSQL(csVO.CostCenters));
            // SqlDbType.DateTime cannot hold dates before 1753, so both signing dates are raised
            // to 1754-01-01 when they are earlier. Example: an unset DateTime.MinValue
            // (0001-01-01) is sent, and stored back, as 1754-01-01. Dates on or after the floor
            // pass unchanged.
            DateTime MIN_DATE = new DateTime(1754, 1, 1);
            if (csVO.SignedFrom.CompareTo(MIN_DATE) < 0) csVO.SignedFrom = MIN_DATE;
            if (csVO.SignedTo.CompareTo(MIN_DATE) < 0) csVO.SignedTo = MIN_DATE;
            parameters[i++] = SqlHelper.createSqlParameter("@SIGNEDFROM", SqlDbType.DateTime, csVO.SignedFrom);
            parameters[i++] = SqlHelper.createSqlParameter("@SIGNEDTO", SqlDbType.DateTime, csVO.SignedTo);
            parameters[i++] = SqlHelper.createSqlStringParameter("@SUPPLIER_list", 8000000, this.buildIdListSQL(csVO.Suppliers));
            parameters[i++] = SqlHelper.createSqlParameter("@INCLUDE_CONTRACT", SqlDbType.Bit, csVO.IncludeContract);
            parameters[i++] = SqlHelper.createSqlParameter("@INCLUDE_EXP_DIARY", SqlDbType.Bit, csVO.IncludeExpDiary);
            // ExpenseTypes is copied into a new ArrayList before the id list is built from it.
            parameters[i++] = SqlHelper.createSqlStringParameter("@EXPTYPE_list", 8000, this.buildIdListSQL(new ArrayList(csVO.ExpenseTypes)));
            // An empty or null status list is sent as null. Otherwise the caller's text goes
            // through as it is.
            parameters[i++] = SqlHelper.createSqlStringParameter("@EXPSTATUS_list", 8000, string.IsNullOrEmpty(csVO.ExpenseStatusList) ? null : csVO.ExpenseStatusList);
            return SqlHelper.ExecuteDataset("proc_finance_search", parameters, CommandType.StoredProcedure, 600);
        }
        /// <summary>
        /// Lists persons for the given owner and representative on one date. All three values go
        /// through getParameterValue, and the DataSet is returned as it is.
        /// </summary>
        public DataSet ListPersonsForUserActivities(UserVO owner, UserVO rep, DateTime date)
        {
            List<SqlParameter> parList = new List<SqlParameter>();
            parList.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, -1, getParameterValue(owner)));
            parList.Add(SqlHelper.createSqlParameter("@ID_0090_REP", SqlDbType.UniqueIdentifier, -1, getParameterValue(rep)));
            parList.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(date)));
            return SqlHelper.ExecuteDataset("proc_T0010_PERSON_search_for_user_activities", parList, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Lists persons by the first letter of their last name for one user and activity date.
        /// After the query, the first table's columns are handed to
        /// DataHelper.filterDataSetColumnsByArray together with the name pairs below.
        /// </summary>
        public DataSet listByFirstLastNamesLetterDS(string pLastNameFirstLetter, Guid personId, Guid userId, DateTime activityDate, bool onlyFromTG, bool primaryWplOnly, bool filterByTag)
        {
            // Each row pairs a column name returned by the procedure with a second name. The pairs
            // are given to filterDataSetColumnsByArray after the query.
            String[,] columnsToProcess = new String[,] {
                {"PERSON_INSTITUTION_ADDRESS", "Person_Institution_Address"}, 
                {"PERSON_ID", "Pers_Id"},
                {"PERSON_SORTNAME", "Pers_SortName"},
                {"SPECIALIZATION1_NAME", "Spec1_Name"},
                {"INSTITUTION_NAME", "Inst_Name"},
                {"WORKPLACE_ID", "Workpl_Id"},
                {"ADDRESS_SORTNAME", "Addr_SortName"},
                {"GEOUNIT_NAME", "Distr_Name"}};

            List<SqlParameter> parList = new List<SqlParameter>();
            // Only one character of the letter is bound, because the parameter size is 1.
            parList.Add(SqlHelper.createSqlParameter("@LNAME_FIRST_LETTER", SqlDbType.NVarChar, 1, pLastNameFirstLetter));
            // The cache flag is always sent as 1 from this method.
            parList.Add(SqlHelper.createSqlParameter("@USE_CACHE", SqlDbType.Int, 1, 1));
            parList.Add(SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, 1, personId));
            parList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, 1, userId));
            parList.Add(SqlHelper.createSqlParameter("@OnlyTG", SqlDbType.Bit, onlyFromTG));
            parList.Add(SqlHelper.createSqlParameter("@ActivityDate", SqlDbType.DateTime, activityDate));
            parList.Add(SqlHelper.createSqlParameter("@PrimaryWplOnly", SqlDbType.Bit, primaryWplOnly));
            parList.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_search_by_LastNameLetter_for_User", parList, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            DataHelper.filterDataSetColumnsByArray(ds.Tables[0].Columns, columnsToProcess);

            return ds;
        }

        /// <summary>
        /// Lists the persons linked to one institution, by default only active ones, using a
        /// 600-second timeout. The first table's columns then go through the same column-pair
        /// filter used by the last-name search.
        /// </summary>
        public DataSet listForInstitutionDS(Guid pInstitutionId, bool onlyActive = true)
        {

            String[,] columnsToProcess = new String[,] {
                {"PERSON_ID", "Pers_Id"},
                {"PERSON_SORTNAME", "Pers_SortName"},
                {"PERSON_TITLE1", "Pers_Titl1"},
                {"PERSON_TITLE2", "Pers_Titl2"},
                {"PERSON_FNAME", "Pers_FName"},
                {"PERSON_LNAME", "Pers_LName"},
                {"PERSON_IDNO1", "Pers_IdNo1"},
                {"PERSON_TYPENAME", "Pers_Type"},
                {"INSTUNIT_NAME", "Inst_Unit"},
                {"POSITION_NAME", "Position_Name"},
                {"POSITION_KEY", "Position_Key"},
                {"SPECIALIZATION1_NAME", "Spec1_Name"},
                {"SPECIALIZATION1_IDNO1", "Spec1_IdNo1"},
                {"WORKPLACE_ID", "Workpl_Id"},
                {"WORKPLACE_IDNO1", "Workpl_IdNo1"},
                {"ADDRESS_SORTNAME", "Addr_SortName"},
                {"GEOUNIT_NAME", "Distr_Name"},
                {"GEOUNIT_IDNO1", "Distr_IdNo1"},
                {"PERSON_PRINTNAME", "Person_PrintName"}};

            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@INSTITUTION_ID", SqlDbType.UniqueIdentifier, pInstitutionId);
            parameters[1] = SqlHelper.createSqlParameter("@OnlyActive", SqlDbType.Bit, onlyActive);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_for_INSTITUTION", parameters, CommandType.StoredProcedure, 600);

            DataHelper.filterDataSetColumnsByArray(ds.Tables[0].Columns, columnsToProcess);

            return ds;
        }

        /// <summary>
        /// Loads a person and one of that person's workplaces from a single row. A new person is
        /// looked up with a null id, and loadFirstWorkplace sends a null workplace id. Returns
        /// false, leaving both objects untouched, when no row comes back. Otherwise the person and
        /// the workplace are filled from the same first row and linked through pWorkplace.Person.
        /// </summary>
        public bool find(PersonVO pPerson, WorkplaceVO pWorkplace, bool loadWorkspaceDetails, bool loadFirstWorkplace)
        {
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, pPerson.IsNew ? DBNull.Value : pPerson.Id);
            parameters[1] = SqlHelper.createSqlParameter("@ID_0017_WORKPLACE", SqlDbType.UniqueIdentifier, loadFirstWorkplace ? DBNull.Value : pWorkplace.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_with_WORKPLACE_ids", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            // The person gets a full load (IsLoaded true). The workplace is filled from the same
            // row, which works because each populate method picks out only its own columns.
            populateVO(pPerson, ds.Tables[0].Rows[0], true);
            WorkplaceDO.Instance.populateVO(pWorkplace, ds.Tables[0].Rows[0]);
            // Asking for workplace details runs another query through WorkplaceDO.find after the
            // first one.
            if (loadWorkspaceDetails)
            {
                WorkplaceDO.Instance.find(pWorkplace, true);
            }
            pWorkplace.Person = pPerson;
            return true;
        }

        /// <summary>
        /// Looks a person up by the three id numbers and fully loads the first matching row into
        /// pPerson. Returns false when nothing matches.
        /// </summary>
        public bool findByIdNo(PersonVO pPerson)
        {
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = SqlHelper.createSqlParameter("@IDNO1_0010", SqlDbType.NVarChar, 20, getParameterValue(pPerson.IdNo1));
            parameters[1] = SqlHelper.createSqlParameter("@IDNO2_0010", SqlDbType.NVarChar, 20, getParameterValue(pPerson.IdNo2));
            parameters[2] = SqlHelper.createSqlParameter("@IDNO3_0010", SqlDbType.NVarChar, 20, getParameterValue(pPerson.IdNo3));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_by_IdNo", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(pPerson, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Returns the id of the first person matching the given id numbers, or Guid.Empty when
        /// none match. Only non-null arguments become parameters, so omitted ones fall to the
        /// procedure's defaults. Called with no arguments, it sends no parameters at all.
        /// </summary>
        public Guid FindIdByIdno(string idno1 = null, string idno2 = null, string idno3 = null)
        {
            var q = new List<SqlParameter>();
            if (idno1 != null) q.Add(SqlHelper.createSqlParameter("@IDNO1_0010", SqlDbType.NVarChar, 20, idno1));
            if (idno2 != null) q.Add(SqlHelper.createSqlParameter("@IDNO2_0010", SqlDbType.NVarChar, 20, idno2));
            if (idno3 != null) q.Add(SqlHelper.createSqlParameter("@IDNO3_0010", SqlDbType.NVarChar, 20, idno3));

            var r = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_by_IdNo", q, CommandType.StoredProcedure, COMMAND_TIMEOUT).Tables[0];

            return r.Rows.Count > 0 ? (Guid)r.Rows[0]["ID_0010"] : Guid.Empty;
        }

        public List<WorkplaceVO> FindAllWorkplaces(PersonVO pPerson, bool loadDeactivated = false)
        {
            List<WorkplaceVO> retValue = new List<WorkplaceVO>();

            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, pPerson.IsNew ? DBNull.Value : pPerson.Id);
            parameters[1] = SqlHelper.createSqlParameter("@IncludeDeleted", SqlDbType.Bit, loadDeactivated);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_with_WORKPLACE_ids", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dtRow in ds.Tables[0].Rows)
            {
                WorkplaceVO retWorkplace = new WorkplaceVO();
                // Each row supplies workplace, address and institution columns together. Only the
                // workplace gets a full base load; address and institution are filled in the short
                // form.
                WorkplaceDO.Instance.populateVO(retWorkplace, dtRow, true);
                AddressDO.Instance.populateVO(retWorkplace.Address, dtRow, false);
                InstitutionDO.Instance.populateVO(retWorkplace.Institution, dtRow, false);
                // Every returned workplace points back at the same pPerson instance the caller
                // passed in.
                retWorkplace.Person = pPerson;
                retValue.Add(retWorkplace);
            }
            return retValue;
        }

        /// <summary>
        /// Looks a person up by id and fully loads the first row. Returns false and leaves vo
        /// unchanged when nothing is found.
        /// </summary>
        public bool find(PersonVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Inserts or updates a person through the save procedure and writes the resulting id back
        /// into pVO.Id. The id parameter must stay first in the list, because its value is read
        /// back by position after the call.
        /// </summary>
        public bool save(PersonVO pVO, UserVO pChangeUser)
        {
            var parameters = new List<SqlParameter>();
            // InputOutput direction lets the procedure return the stored id, for example a new id
            // for a person that had none.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            // A missing type or an empty type id is sent as null.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null || pVO.Type.Id == Guid.Empty ? null : pVO.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@TITLE1_0010", SqlDbType.NVarChar, 100, pVO.TitleBefore));
            parameters.Add(SqlHelper.createSqlParameter("@TITLE2_0010", SqlDbType.NVarChar, 100, pVO.TitleAfter));
            parameters.Add(SqlHelper.createSqlParameter("@FNAME_0010", SqlDbType.NVarChar, 75, pVO.FirstName));
            parameters.Add(SqlHelper.createSqlParameter("@MNAME_0010", SqlDbType.NVarChar, 50, pVO.MiddleName));
            parameters.Add(SqlHelper.createSqlParameter("@LNAME_0010", SqlDbType.NVarChar, 75, pVO.LastName));
            parameters.Add(SqlHelper.createSqlParameter("@SORTNAME_0010", SqlDbType.NVarChar, 250, pVO.SortName));
            parameters.Add(SqlHelper.createSqlParameter("@PRINTNAME_0010", SqlDbType.NVarChar, 250, pVO.PrintName));
            // Calls Equals on IdNo1, so IdNo1 must not be null here. An empty IdNo1 is replaced on
            // the VO itself with pVO.getUniqueId() before saving, so the caller's object keeps the
            // generated number.
            if (pVO.IdNo1.Equals(""))
            {
                pVO.IdNo1 = pVO.getUniqueId();
            }
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_0010", SqlDbType.NVarChar, 100, String.IsNullOrEmpty(pVO.IdNo1) ? null : pVO.IdNo1));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_0010", SqlDbType.NVarChar, 20, String.IsNullOrEmpty(pVO.IdNo2) ? null : pVO.IdNo2));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_0010", SqlDbType.NVarChar, 20, String.IsNullOrEmpty(pVO.IdNo3) ? null : pVO.IdNo3));
            parameters.Add(SqlHelper.createSqlParameter("@DATA_0010", SqlDbType.NText, String.IsNullOrEmpty(pVO.Data) ? null : pVO.Data));
            parameters.Add(SqlHelper.createSqlParameter("@PDAGREE_0010", SqlDbType.Bit, pVO.PDAgree ? 1 : 0));
            // DateTime.MinValue stands for no consent date and is sent as null. Any other date is
            // sent as it is.
            if (pVO.PDAgreeDate != DateTime.MinValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_0010", SqlDbType.DateTime, pVO.PDAgreeDate));
            }
            else
            {
                parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_0010", SqlDbType.DateTime, null));
            }
            // The gender enum is stored as a one-character code. Unknown maps to "".
            parameters.Add(SqlHelper.createSqlParameter("@GENDER_0010", SqlDbType.Char, 1, mapGenderEnum(pVO.Gender)));
            parameters.Add(SqlHelper.createSqlParameter("@BIRTHDATE_0010", SqlDbType.DateTime, pVO.BirthDate));
            // An empty login name is sent as null. LoginName itself must not be null, because
            // Equals is called on it.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@RC_0010", SqlDbType.NVarChar, 10, pVO.BirthNumber));
            parameters.Add(SqlHelper.createSqlParameter("@ICO_0010", SqlDbType.NVarChar, 50, pVO.Ico));
            SqlHelper.ExecuteNonQuery("proc_T0010_PERSON_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Reads the id the procedure returned through the InputOutput parameter.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Saves a person through the sync procedure, sending the audit fields (created and changed
        /// date and user), the flag and the origin as they are held on the VO. Unlike save, it does
        /// not generate an IdNo1. It calls Equals("") on IdNo1, IdNo2, IdNo3 and Data, so none of
        /// them may be null. The stored id is read back from the first parameter.
        /// </summary>
        public bool SyncSave(PersonVO pVO)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null || pVO.Type.Id == Guid.Empty ? null : pVO.Type.Id));
            parameters.Add(SqlHelper.createSqlParameter("@TITLE1_0010", SqlDbType.NVarChar, 100, pVO.TitleBefore));
            parameters.Add(SqlHelper.createSqlParameter("@TITLE2_0010", SqlDbType.NVarChar, 100, pVO.TitleAfter));
            parameters.Add(SqlHelper.createSqlParameter("@FNAME_0010", SqlDbType.NVarChar, 75, pVO.FirstName));
            parameters.Add(SqlHelper.createSqlParameter("@MNAME_0010", SqlDbType.NVarChar, 50, pVO.MiddleName));
            parameters.Add(SqlHelper.createSqlParameter("@LNAME_0010", SqlDbType.NVarChar, 75, pVO.LastName));
            parameters.Add(SqlHelper.createSqlParameter("@SORTNAME_0010", SqlDbType.NVarChar, 250, pVO.SortName));
            parameters.Add(SqlHelper.createSqlParameter("@PRINTNAME_0010", SqlDbType.NVarChar, 250, pVO.PrintName));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_0010", SqlDbType.NVarChar, 100, pVO.IdNo1.Equals("") ? null : pVO.IdNo1));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_0010", SqlDbType.NVarChar, 20, pVO.IdNo2.Equals("") ? null : pVO.IdNo2));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_0010", SqlDbType.NVarChar, 20, pVO.IdNo3.Equals("") ? null : pVO.IdNo3));
            parameters.Add(SqlHelper.createSqlParameter("@DATA_0010", SqlDbType.NText, pVO.Data.Equals("") ? null : pVO.Data));
            parameters.Add(SqlHelper.createSqlParameter("@PDAGREE_0010", SqlDbType.Bit, pVO.PDAgree ? 1 : 0));
            // MinValue again means no consent date. The cast to DateTime? lets the conditional
            // expression produce either null or the date.
            parameters.Add(SqlHelper.createSqlParameter("@PDAGREEDATE_0010", SqlDbType.DateTime, pVO.PDAgreeDate == DateTime.MinValue ? null : (DateTime?)pVO.PDAgreeDate));
            parameters.Add(SqlHelper.createSqlParameter("@GENDER_0010", SqlDbType.Char, 1, mapGenderEnum(pVO.Gender)));
            parameters.Add(SqlHelper.createSqlParameter("@BIRTHDATE_0010", SqlDbType.DateTime, pVO.BirthDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            // Origin is converted to a single character by the VO's own convertOriginToChar before
            // binding.
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
            parameters.Add(SqlHelper.createSqlParameter("@RC_0010", SqlDbType.NVarChar, 10, pVO.BirthNumber));
            parameters.Add(SqlHelper.createSqlParameter("@ICO_0010", SqlDbType.NVarChar, 50, pVO.Ico));
            SqlHelper.ExecuteNonQuery("proc_T0010_PERSON_save_sync", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Builds a fully loaded PersonVO from an incoming row, base columns included, and saves it
        /// through the sync overload above.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                PersonVO vo = new PersonVO();
                populateVO(vo, pData, true);

                return SyncSave(vo);
            }
            catch (Exception e)
            {
                // Attaches the failing row to the exception under the "Params" key and rethrows
                // with a bare throw, which keeps the original stack trace.
                e.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Returns every person from the BUM list procedure as fully loaded PersonVO objects in an
        /// untyped ArrayList.
        /// </summary>
        public ArrayList listBum()
        {
            ArrayList res = new ArrayList();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_BUM", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO vo = new PersonVO();
                populateVO(vo, dr, true);
                res.Add(vo);
            }
            return res;
        }

        /// <summary>
        /// Lists a manager's subordinates, optionally only representatives, as fully loaded
        /// persons. A null or new manager is sent as a null id. The date parameter is added only
        /// when validDate has a value; otherwise the procedure applies its own default.
        /// </summary>
        public List<PersonVO> listSubordinates(PersonVO manager, bool repsOnly, DateTime? validDate)
        {
            var res = new List<PersonVO>();
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, manager == null || manager.IsNew ? null : manager.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ONLY_REPS", SqlDbType.Bit, repsOnly));
            if (validDate.HasValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(validDate.Value)));
            }

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_Subordinates", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO vo = new PersonVO();
                populateVO(vo, dr, true);
                res.Add(vo);
            }
            return res;
        }

        /// <summary>
        /// Rows may repeat a person once per org unit, so they are merged. The first row for a
        /// person creates and fully loads the PersonVO, and every row adds its org unit if the
        /// person does not have it yet. Example: rows (P1, OU1), (P1, OU2), (P2, OU1) give two
        /// persons, P1 holding two org units. A null or new area manager is sent as a null id.
        /// </summary>
        public List<PersonVO> listRepresentatives(PersonVO pAreaManager)
        {
            SqlParameter parameter;
            parameter = SqlHelper.createSqlParameter("@ID_0010_AREAMAN", SqlDbType.UniqueIdentifier, pAreaManager == null || pAreaManager.IsNew ? null : pAreaManager.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_Representatives", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            List<PersonVO> res = new List<PersonVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                Guid personId = (Guid)dr["ID_0010"];

                // The earlier instance for this person is found by a linear search of res. Merging
                // therefore costs time proportional to the number of persons for each row.
                PersonVO person = res.FirstOrDefault(per => per.Id == personId);
                if (person == null)
                {
                    person = new PersonVO(personId);
                    populateVO(person, dr, true);
                }
                Guid orgUnitId = (Guid)dr["ID_0100"];
                // The Cast requires every entry in OrgUnits to be a BEOrgUnitVO. Any other type
                // throws InvalidCastException.
                if (!person.OrgUnits.Cast<BEOrgUnitVO>().Any(ou => ou.Id == orgUnitId))
                {
                    BEOrgUnitVO vo = new BEOrgUnitVO();
                    OrgUnitDO.Instance.populateBEOrgUnitVO(vo, dr);
                    person.OrgUnits.Add(vo);
                }
                // The person is added to the result only once, on the row where it was first seen.
                if (!res.Exists(e => e.Id == person.Id))
                {
                    res.Add(person);
                }
            }
            return res;
        }

        /// <summary>
        /// Convenience overload that sends a null area manager id to the same procedure.
        /// </summary>
        public List<PersonVO> listRepresentatives()
        {
            return listRepresentatives(null);
        }

        /// <summary>
        /// Returns every person from the list procedure in the short form, without base fields and
        /// with IsLoaded false. A null DataSet or one without tables gives an empty list.
        /// </summary>
        public List<PersonVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_AT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return new List<PersonVO>();
            }
            List<PersonVO> res = new List<PersonVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO vo = new PersonVO();
                populateVO(vo, dr);
                res.Add(vo);
            }

            return res;
        }

        /// <summary>
        /// Turns a stored gender code into the enum, ignoring case. pKey must not be null because
        /// ToUpper is called on it; populateVO only calls this for non-null columns. Example: "f"
        /// gives Female.
        /// </summary>
        public PersonVO.PersonGender mapGenderKey(String pKey)
        {
            switch (pKey.ToUpper())
            {
                case "M":
                    return PersonVO.PersonGender.Male;

                case "F":
                    return PersonVO.PersonGender.Female;

                default:
                    return PersonVO.PersonGender.Unknown;
            }
        }

        /// <summary>
        /// Reverse of mapGenderKey for saving. Male gives "M", Female gives "F", and every other
        /// value gives "". A round trip of "m" therefore stores "M".
        /// </summary>
        public String mapGenderEnum(PersonVO.PersonGender pGender)
        {
            switch (pGender)
            {
                case PersonVO.PersonGender.Male:
                    return "M";

                case PersonVO.PersonGender.Female:
                    return "F";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Loads the manager relation of a representative from the first row of the manager
        /// procedure. Returns false when there is no table or no row. The relation and the manager
        /// person both come from that one row, and the objects are linked both ways: repVO.Manager
        /// holds the relation and the relation's Rep is repVO.
        /// </summary>
        public Boolean loadManager(PersonVO repVO)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0010_REP", SqlDbType.UniqueIdentifier, repVO.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0022_BERELATION_find_Manager", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            DataRow dr = ds.Tables[0].Rows[0];

            var beRel = new BERelationREPMANAGERVO();
            populateBERelationREPMANAGERVO(beRel, dr);

            // Any Manager and Rep set by populateBERelationREPMANAGERVO are replaced here. The
            // manager becomes a new PersonVO filled in the short form from the row, and the rep
            // becomes the caller's object.
            beRel.Manager = new PersonVO();
            populateVO(beRel.Manager, dr);
            beRel.Rep = repVO;
            repVO.Manager = beRel;

            return true;
        }

        /// <summary>
        /// Returns all manager relations. Manager and Rep hold only their ids, unless the rows
        /// carry the CONTAINS_MANAGER_PERSON column, in which case manager person fields are filled
        /// as well.
        /// </summary>
        public List<BERelationREPMANAGERVO> ListManagers()
        {
            List<BERelationREPMANAGERVO> res = new List<BERelationREPMANAGERVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0022_BERELATION_list_managers", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return res;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var beRel = new BERelationREPMANAGERVO();
                populateBERelationREPMANAGERVO(beRel, dr);
                res.Add(beRel);
            }

            return res;
        }

        /// <summary>
        /// Static, so it goes through Instance for row mapping. It returns the contract signers
        /// available to one user as fully loaded PersonVO objects in an ArrayList.
        /// </summary>
        public static ArrayList loadContractSigners(UserVO pUser)
        {
            ArrayList contractsOrdered = new ArrayList();

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUser.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_ContractSignator", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO contract = new PersonVO();
                PersonDO.Instance.populateVO(contract, dr, true);
                contractsOrdered.Add(contract);
            }
            return contractsOrdered;
        }

        /// <summary>
        /// Fills a representative–manager relation from a row: id and validity first with the
        /// relation suffix, then the relation type, then id-only Manager and Rep persons from the A
        /// and B columns.
        /// </summary>
        public void populateBERelationREPMANAGERVO(BERelationREPMANAGERVO vo, DataRow dr)
        {
            populateId(vo, dr, "ID_0022");
            populateValidity(vo, dr, "0022");
            // The cast requires the relation-type column to hold a Guid.
            vo.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));

            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    switch (column.ColumnName)
                    {
                        case "ID_0001_A":
                            vo.Manager = new PersonVO((Guid)dr[column]);
                            break;
                        case "ID_0001_B":
                            vo.Rep = new PersonVO((Guid)dr[column]);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Only the presence of the CONTAINS_MANAGER_PERSON column is checked, never its value.
            // The step relies on ID_0001_A having set vo.Manager in the loop above, and populateVO
            // then fills that manager in the short form from the same row.
            if (dr.Table.Columns.Contains("CONTAINS_MANAGER_PERSON"))
            {
                //always populate manager, because the method is used for loading person's manager
                populateVO(vo.Manager, dr);
            }
        }

        /// <summary>
        /// Lists the persons returned by the users procedure. Each is fully loaded, and its type
        /// object is then filled from the same row by TypeDO.
        /// </summary>
        public List<PersonVO> listAllUsers()
        {
            List<PersonVO> res = new List<PersonVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_list_Users", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO vo = new PersonVO();
                populateVO(vo, dr, true);
                TypeDO.Instance.populateVO(vo.Type, dr);
                res.Add(vo);
            }
            return res;
        }

        /// <summary>
        /// Same lookup as find(PersonVO), but through the procedure for deactivated persons.
        /// Returns false when no row comes back.
        /// </summary>
        public bool findDeactivated(PersonVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_deactivated", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Runs the full-text person search with result limit, workplace, target-group,
        /// location-request and tag filters. The owner id is sent only when an owner is given. The
        /// search text is split by StringHelper.SplitStringForFullText, and the parts are bound as
        /// numbered text parameters.
        /// </summary>
        public DataSet FullSearch(string search,
                                bool showPrimaryWorkplace,
                                bool showactivedWorkplace,
                                int resultCount,
                                UserVO owner,
                                bool tgOnly,
                                bool onlyLocationRequests,
                                bool filterByTag)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@MaxResults", SqlDbType.Int, resultCount));
            parameters.Add(SqlHelper.createSqlParameter("@TgOnly", SqlDbType.Bit, tgOnly));
            parameters.Add(SqlHelper.createSqlParameter("@PrimaryWorkplace", SqlDbType.Bit, showPrimaryWorkplace));
            parameters.Add(SqlHelper.createSqlParameter("@IsActiveWorkplace", SqlDbType.Bit, showactivedWorkplace));
            parameters.Add(SqlHelper.createSqlParameter("@OnlyLocationRequests", SqlDbType.Bit, onlyLocationRequests));
            if (owner != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@OwnerId", SqlDbType.UniqueIdentifier, owner.Id));
            }


            // The counter is increased before use, so numbering starts at 1. Example: a split into
            // two parts sends @Text1 and @Text2. An empty split sends no text parameters.
            int i = 0;
            foreach (string searchedPart in Dalnetix.Core.StringHelper.SplitStringForFullText(search, 3))
            {
                i++;
                parameters.Add(SqlHelper.createSqlStringParameter("@Text" + i, -1, searchedPart));
            }
            parameters.Add(SqlHelper.createSqlParameter("@FilterByTag", SqlDbType.Bit, filterByTag));



            return SqlHelper.ExecuteDataset("proc_T0010_PERSON_full_search",
                                                 parameters.ToArray(),
                                                 CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Searches persons by name, address, city, id and target-group users. Rows join persons
        /// with their workplaces, so they are grouped: each person appears once with every
        /// workplace it has on the rows. Example: rows (P1, W1), (P1, W2) give one P1 holding W1
        /// and W2. A null DataSet or one without tables gives an empty list.
        /// </summary>
        public List<PersonVO> SearchAT(
                string pFirstName, string pLastName, string pAddress, string pCity, string pId, List<Guid> pUsers)
        {
            List<PersonVO> personVOs = new List<PersonVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@FirstName", SqlDbType.NVarChar, pFirstName));
            parameters.Add(SqlHelper.createSqlParameter("@LastName", SqlDbType.NVarChar, pLastName));
            parameters.Add(SqlHelper.createSqlParameter("@Address", SqlDbType.NVarChar, pAddress));
            parameters.Add(SqlHelper.createSqlParameter("@City", SqlDbType.NVarChar, pCity));
            parameters.Add(SqlHelper.createSqlParameter("@Id", SqlDbType.NVarChar, pId));
            parameters.Add(SqlHelper.createSqlParameter("@UsersForTG", SqlDbType.NVarChar, buildIdListSQL(pUsers)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_search_AT", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return personVOs;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PersonVO person = new PersonVO();
                // Persons are filled in the short form only (IsLoaded false).
                this.populateVO(person, dr);

                WorkplaceVO workplace = new WorkplaceVO();
                // The row must contain an ID_0017 column; only its null check decides whether a
                // workplace is present.
                if (dr["ID_0017"] != DBNull.Value)
                {
                    WorkplaceDO.Instance.populateVO(workplace, dr);
                    AddressDO.Instance.populateVO(workplace.Address, dr);
                }
                else
                {
                    // A row without a workplace adds its person directly and moves to the next
                    // row, without looking in personVOs for an earlier entry for the same id.
                    personVOs.Add(person);
                    continue;
                }

                // Workplace rows merge into an existing entry with the same id, so only the first
                // PersonVO built for a person is kept.
                PersonVO existPerson = personVOs.FirstOrDefault(p => p.Id == person.Id);
                if (existPerson != null)
                {
                    existPerson.Workplaces.Add(workplace);
                }
                else
                {
                    person.Workplaces.Add(workplace);
                    personVOs.Add(person);
                }
            }

            return personVOs;
        }

        /// <summary>
        /// Marks a person as deleted through the logical-delete procedure. An empty login name is
        /// sent as null, and LoginName must not be null because Equals is called on it.
        /// </summary>
        public void DeleteLogical(PersonVO person, UserVO changeUser)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, getParameterValue(person)));
            parameters.Add(SqlHelper.createSqlStringParameter("@CHANGEUSER", 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0010_PERSON_logicalDelete", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Sends both person ids to the merge procedure. The order matters: toLive goes to the
        /// TO_LIVE parameter and toDie to the TO_DIE parameter.
        /// </summary>
        public void MergeWith(PersonVO toLive, PersonVO toDie)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON_TO_LIVE", SqlDbType.UniqueIdentifier, getParameterValue(toLive)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON_TO_DIE", SqlDbType.UniqueIdentifier, getParameterValue(toDie)));
            SqlHelper.ExecuteNonQuery("proc_T0010_PERSON_merge_duplicit", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Turns the entity-info rows into a name-to-count map. Each Entity value must be unique,
        /// because Dictionary.Add throws ArgumentException on a repeated key. A null DataSet or one
        /// without tables gives an empty map.
        /// </summary>
        public Dictionary<string, int> EntityInfo(PersonVO person)
        {
            SqlParameter parameter;
            parameter = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, getParameterValue(person));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_entityInfo", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return new Dictionary<string, int>();
            }
            Dictionary<string, int> res = new Dictionary<string, int>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                res.Add((string)dr["Entity"], (int)dr["Result"]);
            }
            return res;
        }

        /// <summary>
        /// Returns the raw DataSet of persons found by the change-date procedure for the given
        /// date.
        /// </summary>
        public DataSet FindChangedPersons(DateTime date)
        {
            SqlParameter parameter;
            parameter = SqlHelper.createSqlParameter("@ChangeDate", SqlDbType.DateTime, getParameterValue(date));
            return SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_by_changedate", new SqlParameter[] { parameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// The supplier object's id is bound as the user parameter. The signing dates go through
        /// getParameterValue without the 1754 floor that searchFinance applies.
        /// </summary>
        public DataSet searchOnlyPersonalFinance(IValueObject SupplierVO, ContractSearchVO csVO)
        {
            List<SqlParameter> parList = new List<SqlParameter>();
            parList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(SupplierVO)));
            parList.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(csVO.SignedFrom)));
            parList.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(csVO.SignedTo)));
            return SqlHelper.ExecuteDataset("proc_T0090_USER_finance_search", parList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Builds the relation graph nodes around one person for one owner. Every row describes one
        /// relation to one target id, and rows with the same id are merged into a single node. The
        /// node's class is chosen by the relation type of the first row seen for that id.
        /// </summary>
        public List<GeneralNodeDto> FindRelations(PersonVO person, UserVO owner)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@PersonId", SqlDbType.UniqueIdentifier, getParameterValue(person)));
            param.Add(SqlHelper.createSqlParameter("@OwnerId", SqlDbType.UniqueIdentifier, getParameterValue(owner)));

            var ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_relations", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var result = new List<GeneralNodeDto>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                RelationType relationType;
                // Relation type names are parsed ignoring case. A name that does not match is
                // logged and the row is skipped.
                if (!RelationType.TryParse((string)row["RelationType"], true, out relationType))
                {
                    Log.Warning("Unkown relation type: '{0}' for id: '{1}' and owner '{2}'",
                                        row["RelationType"], person.Id, owner.Id);
                    continue;
                }

                Guid id = (Guid)row["Id"];
                string label = (string)row["Label"];
                // The unboxing cast needs the Importance column to hold a single-precision value.
                // The result is then widened to double.
                double importance = (float)row["Importance"];

                NodeRating rating;
                // The parse result is not checked. Text that fails to parse leaves rating at the
                // enum's default value.
                Enum.TryParse(row["Rating"].ToString(), true, out rating);

                //Every relation type has different property so we cannot just merge priority to the same dto
                //and add to dictionary - so we merge relation if the dto exists or create a new one
                var g = result.Find(r => r.Id == id);
                if (g == null)
                {
                    switch (relationType)
                    {
                        case RelationType.Workplace:
                        case RelationType.HasFinancialAccess:
                            g = new InstitutionNodeDto(id, label);
                            break;
                        case RelationType.Address:
                        case RelationType.Part:
                            g = new PersonNodeDto(id, label);
                            break;
                        case RelationType.UserReplacement:
                        case RelationType.UserReplacementHasFinancialAccess:
                            g = new UserNodeDto(id, label);
                            break;
                        default:
                            Log.Warning("Not implemented relation type '{0}' for id: '{1}' and owner '{2}'",
                                        relationType, person.Id, owner.Id);
                            // continue here ends this row and moves to the next one, so no node is
                            // added for an unhandled relation type.
                            continue; // keep foreach happy - we cannot use break in switch
                    }

                    result.Add(g);
                }

                // Relation is combined with bitwise OR, importance is summed, and the highest
                // rating is kept. Example: two rows for one id, Workplace with importance 0.5 and
                // HasFinancialAccess with importance 1.0, give one InstitutionNodeDto with
                // Relation Workplace|HasFinancialAccess and importance 1.5.
                g.Relation |= relationType;
                g.Importance += importance;
                if (g.Rating < rating) g.Rating = rating;
            }

            return result;
        }

        /// <summary>
        /// Loads a person overview. The procedure must return at least two tables, or an empty list
        /// comes back without touching person. The first table's first row fully loads the person
        /// and one workplace with its address and institution. The second table becomes the list of
        /// related entities.
        /// </summary>
        public List<GeneralEntityDto> GetOverview(PersonVO person, UserVO owner)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@PersonId", SqlDbType.UniqueIdentifier, getParameterValue(person)));
            param.Add(SqlHelper.createSqlParameter("@OwnerId", SqlDbType.UniqueIdentifier, getParameterValue(owner)));

            var ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_overview", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables.Count < 2) return new List<GeneralEntityDto>();

            if (ds.Tables[0].Rows.Count > 0)
            {
                populateVO(person, ds.Tables[0].Rows[0], true);
                var wpl = new WorkplaceVO();
                WorkplaceDO.Instance.populateVO(wpl, ds.Tables[0].Rows[0]);
                AddressDO.Instance.populateVO(wpl.Address, ds.Tables[0].Rows[0]);
                InstitutionDO.Instance.populateVO(wpl.Institution, ds.Tables[0].Rows[0]);

                // The loaded workplace replaces any workplace with the same id already on the
                // person. The Workplaces list is created first when it is null.
                if (person.Workplaces == null) person.Workplaces = new List<WorkplaceVO>();
                person.Workplaces.RemoveAll(w => w.Id == wpl.Id);
                person.Workplaces.Add(wpl);
            }

            // Label must be a non-null string because of the cast. Description goes through
            // ToString, so a database null becomes "". LogDate goes through getDateTimeValue, and
            // the entity type comes from the integer BeType column.
            return ds.Tables[1].Rows.Cast<DataRow>().Select(dr => new GeneralEntityDto
            {
                Id = (Guid)dr["Id"],
                Label = (string)dr["Label"],
                Description = dr["Descr"].ToString(),
                EntityType = GeneralEntityDto.GetEntityType((int)dr["BeType"]),
                LogDate = getDateTimeValue(dr["LogDate"])
            }).ToList();
        }

        /// <summary>
        /// Runs the entity calendar search for one business entity. Owner, date bounds and state
        /// lists are sent only when they are non-null, so the procedure's defaults apply to the
        /// rest.
        /// </summary>
        public DataSet GetEntityCounts(Guid refBE, Guid? ownerId, List<Guid> coStates, List<Guid> toStates, DateTime? dateFrom = null, DateTime? dateTo = null)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, refBE));
            if (ownerId != null) param.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, ownerId.Value));
            if (dateFrom != null) param.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, dateFrom.Value));
            if (dateTo != null) param.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, dateTo.Value));

            // State ids are joined with commas and no quotes, unlike the quoted lists in the
            // extended search. Example: two ids give "<id1>,<id2>". An empty but non-null list is
            // still sent, as "".
            if (coStates != null) param.Add(SqlHelper.createSqlParameter("@COSTATE_list", SqlDbType.NVarChar, String.Join(",", coStates.ToArray())));
            if (toStates != null) param.Add(SqlHelper.createSqlParameter("@TOSTATE_list", SqlDbType.NVarChar, String.Join(",", toStates.ToArray())));

            return SqlHelper.ExecuteDataset("proc_entity_calendar_search", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public void GetCustomDisplayName(Guid personId, String personDisplayNameQuery, out String displayName, out String toolTip)
        {
            displayName = "";
            toolTip = "";
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@PersonId", SqlDbType.UniqueIdentifier, personId));
            DataSet ds = SqlHelper.ExecuteDataset(personDisplayNameQuery, param, CommandType.Text, COMMAND_TIMEOUT);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (dr.Table.Columns.Count > 0)
                {
                    displayName = dr[0].ToString();
                }
                if (dr.Table.Columns.Count > 1)
                {
                    toolTip = dr[1].ToString();
                }
            }
        }

        /// <summary>
        /// Asks the tag-check procedure for a scalar and treats any value above zero as the person
        /// being in the user's tags. A null scalar counts as zero and returns false.
        /// </summary>
        public bool IsInUserTags(Guid userId, Guid personId)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId));
            param.Add(SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, personId));
            var ret = SqlHelper.ExecuteScalar("proc_T0008_ADDRESSTAG_checkPersonForUser", param, CommandType.StoredProcedure, 300, false);
            return Convert.ToInt32(ret ?? 0) > 0;
        }
    }
}
