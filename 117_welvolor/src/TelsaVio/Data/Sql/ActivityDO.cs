/*
 * Maps activity rows from SQL Server stored procedures onto ActivityVO objects and writes them
 * back, through one shared instance of ActivityDO. Reads go through populateVO, which switches on
 * column names, so each procedure's result set fills only the fields it carries.
 * PopulateVOWithReferenced then fills the type, the owner's org unit, the referenced person or
 * institution, the district and the schedule day from the same row. Writes build SqlParameter
 * lists by hand, turning Guid.Empty, DateTime.MinValue and empty note or login strings into
 * database NULL, and read the activity id back from the InputOutput @ID_0200 parameter. Planner
 * and state queries turn a SearchConfigVO into comma-separated column lists and return raw
 * DataSets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.CombinedVOs;
using TelsaVio.Core.Values;
using System.Linq;
using TelsaVio.Shared;
using Dalnetix.Core.Values;
using Dalnetix.Core;
using System.Data.Common;
using System.Threading.Tasks;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Data-access object for activities. The private constructor means callers reach it only
    /// through Instance. COMMAND_TIMEOUT, getValueObject, getParameterValue, getBeTypeId and
    /// populateBaseValueObject are not declared in this class and come from its base type.
    /// </summary>
    public class ActivityDO : BaseDO
    {
        /// <summary>
        /// Null until Instance is first read; after that, every read returns the same object.
        /// </summary>
        private static ActivityDO _instance = null;
        private ActivityDO()
        {
        }

        public static ActivityDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActivityDO();
                }
                return _instance;
            }
        }

        public TimeSpan TotalTime { get; set; }

        #region DB mapping methods

        /// <summary>
        /// Turns the one-letter time-range code stored in the database into the enum. Matching
        /// ignores case, so "m" also gives Morning. Any other value, including "C", gives Custom,
        /// so Custom read back after mapTimeRangeTypeEnum stays Custom. pKey must not be null,
        /// because ToUpper is called on it.
        /// </summary>
        public static ActivityVO.ActivityTimeRangeType mapTimeRangeKey(string pKey)
        {
            switch (pKey.ToUpper())
            {
                case "D":
                    return ActivityVO.ActivityTimeRangeType.Day;

                case "M":
                    return ActivityVO.ActivityTimeRangeType.Morning;

                case "A":
                    return ActivityVO.ActivityTimeRangeType.Afternoon;

                default:
                    return ActivityVO.ActivityTimeRangeType.Custom;
            }
        }

        internal static string mapTimeRangeTypeEnum(ActivityVO.ActivityTimeRangeType pType)
        {
            switch (pType)
            {
                case ActivityVO.ActivityTimeRangeType.Day:
                    return "D";

                case ActivityVO.ActivityTimeRangeType.Morning:
                    return "M";

                case ActivityVO.ActivityTimeRangeType.Afternoon:
                    return "A";

                default:
                    return "C";
            }
        }

        /// <summary>
        /// Reads the ACTREPSTATUS_0200 text, ignoring case. Only COMPLETED and NOTCOMPLETED are
        /// recognised; "NONE" or any other text becomes Unknown.
        /// </summary>
        internal static ActivityVO.ActivityReportStatus mapReportStatusKey(string pKey)
        {
            switch (pKey.ToUpper())
            {
                case "COMPLETED":
                    return ActivityVO.ActivityReportStatus.Completed;

                case "NOTCOMPLETED":
                    return ActivityVO.ActivityReportStatus.NotCompleted;

                default:
                    return ActivityVO.ActivityReportStatus.Unknown;
            }
        }

        /// <summary>
        /// Writes a report status as the text read by mapReportStatusKey. Only NotCompleted and
        /// Completed have their own text, so Required and NotRequired are stored as "NONE" and read
        /// back as Unknown.
        /// </summary>
        internal static string mapReportStatusEnum(ActivityVO.ActivityReportStatus pStatus)
        {
            switch (pStatus)
            {
                case ActivityVO.ActivityReportStatus.NotCompleted:
                    return "NOTCOMPLETED";

                case ActivityVO.ActivityReportStatus.Completed:
                    return "COMPLETED";

                default:
                    return "NONE";
            }
        }

        /// <summary>
        /// Fills vo from whichever columns the row's table has, so one method serves every
        /// procedure here. Columns the switch does not list are ignored. Several cases accept two
        /// column names, the T0200 form and a short "c" alias used by other result sets. When two
        /// columns write the same property, the later column in table order wins.
        /// </summary>
        public void populateVO(ActivityVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn c in dr.Table.Columns)
            {
                // A NULL cell leaves the property untouched, so vo keeps its constructor default
                // or any earlier value.
                if (!dr[c].Equals(DBNull.Value))
                {
                    // The base-object fields are offered every non-null column, not only the ones
                    // this switch knows, so populateBaseValueObject can pick up audit columns by
                    // itself.
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, c, dr);
                    }
                    switch (c.ColumnName)
                    {
                        case "ID_0200":
                        case "cActivityId":
                            vo.Id = (Guid)dr[c];
                            break;

                        case "ID_0001_OWNER":
                            vo.Owner = new UserVO((Guid)dr[c]);
                            break;

                        case "cTypeId":
                        case "ID_0023_ACTTYPE":
                            vo.Type = new ActivityTypeVO((Guid)dr[c]);
                            break;

                        // The referenced object needs both its id and its business-entity type
                        // number, so it is built only when the companion ID_0002 column exists.
                        // getValueObject picks the VO class from that int.
                        case "ID_0001_REFBE":
                            if (dr.Table.Columns.Contains("ID_0002_REFBE"))
                            {
                                vo.ReferencedObject = getValueObject((int)dr["ID_0002_REFBE"], (Guid)dr[c]);
                            }
                            break;

                        // The cPersonId alias pairs with a cBEType column in the same way that
                        // ID_0001_REFBE pairs with ID_0002_REFBE.
                        case "cPersonId":
                            if (dr.Table.Columns.Contains("cBEType"))
                            {
                                vo.ReferencedObject = getValueObject((int)dr["cBEType"], (Guid)dr[c]);
                            }
                            break;

                        case "ID_0001_RELBE1":
                            if (dr.Table.Columns.Contains("ID_0002_RELBE1"))
                            {
                                // This id is read through its string form and new Guid, unlike the
                                // other id columns, which are cast directly.
                                vo.ReferencedRelatedObject1 = getValueObject((int)dr["ID_0002_RELBE1"], new Guid(dr[c].ToString()));
                            }
                            break;

                        case "ID_0001_RELBE2":
                            if (dr.Table.Columns.Contains("ID_0002_RELBE2"))
                            {
                                vo.ReferencedRelatedObject2 = getValueObject((int)dr["ID_0002_RELBE2"], (Guid)dr[c]);
                            }
                            break;

                        case "cDistrictId":
                        case "ID_0110_GEOUNIT":
                            // Assign GeoUnit ValueObject regardless whether it's populated with data
                            vo.District = new GeoUnitVO((Guid)dr[c]);
                            break;

                        case "ID_1001_SPECIALIZATION":
                            vo.Specialization = new SpecializationVO((Guid)dr[c]);
                            break;

                        // ScheduleDayVO is built from the cell's text rather than from a Guid
                        // cast.
                        case "ID_0201_SCHEDULEDAY":
                            vo.ScheduleDay = new ScheduleDayVO(dr[c].ToString());
                            break;

                        case "ID_0200_PLAN_ACTIVITY":
                            vo.PlanNextActivity = new ActivityVO((Guid)dr[c]);
                            break;

                        case "PLANNOTE_0200":
                            vo.PlanNote = dr[c].ToString();
                            break;

                        case "ACTNOTE_0200":
                            vo.Notes = dr[c].ToString();
                            break;

                        // Dates go through the cell's text form and DateTime.Parse under the
                        // current culture. The DBNull branch cannot be taken here because NULL
                        // cells were skipped above.
                        case "DATEFROM_0200":
                            vo.DateFrom = dr[c].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[c].ToString());
                            break;

                        case "DATETO_0200":
                            vo.DateTo = dr[c].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[c].ToString());
                            break;

                        case "TIMESTART_0200":
                        case "cTimeStart":
                            vo.TimeStart = dr[c].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[c].ToString());
                            break;

                        case "TIMEEND_0200":
                        case "cTimeEnd":
                            vo.TimeEnd = dr[c].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[c].ToString());
                            break;

                        // Stored as a one-letter code; see mapTimeRangeKey for how unknown letters
                        // fall back to Custom.
                        case "TIMERANGE_0200":
                        case "cTimeRange":
                            vo.TimeRange = mapTimeRangeKey(dr[c].ToString());
                            break;

                        // The column is cast to int, so it must come back as an integer. Any
                        // non-zero value counts as completed, so 2 also gives true.
                        case "COMPLETED_0200":
                            vo.Completed = ((int)dr[c]) != 0;
                            break;

                        case "CLOSED_0200":
                            vo.Closed = ((int)dr[c]) != 0;
                            break;

                        case "DATECLOSED_0200":
                            vo.DateClosed = dr[c].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[c].ToString());
                            break;

                        // Text status column; see mapReportStatusKey.
                        case "ACTREPSTATUS_0200":
                            vo.ReportStatus = mapReportStatusKey(dr[c].ToString());
                            break;

                        // Unlike COMPLETED_0200 and CLOSED_0200, only exactly 1 counts as true
                        // here, so 2 gives false.
                        case "IsContactReportAllowed":
                            vo.IsContactReportAllowed = ((int)dr[c]) == 1;
                            break;

                        case "NAME_0100":
                            vo.OrgUnitName = (string)dr[c];
                            break;

                        // The cell must already be a decimal, or the unboxing cast throws
                        // InvalidCastException.
                        case "PERCENTAGE_DURATION_0200":
                            vo.PercentageDuration = (decimal)dr[c];
                            break;

                        // Numeric status using the same codes as the @Status output of
                        // proc_T0200_ACTIVITY_get_ReportStatus: 3 gives NotCompleted, 4 gives
                        // Completed, and anything else, including 0 to 2, gives Unknown. It
                        // overwrites an ACTREPSTATUS_0200 value read earlier in the same row.
                        case "STATUS":
                            vo.ReportStatus = (int) dr[c] == 3
                                ? ActivityVO.ActivityReportStatus.NotCompleted
                                : (int) dr[c] == 4
                                    ? ActivityVO.ActivityReportStatus.Completed
                                    : ActivityVO.ActivityReportStatus.Unknown;
                            break;

                        case "ID_0301":
                            vo.QuestionaireResult = new StdQnrResultVO((Guid)dr[c]);
                            break;
                        // The questionnaire id is attached only to a result that already exists,
                        // so ID_0301 must come before this column in the table, or vo must already
                        // hold a QuestionaireResult; otherwise the value is dropped.
                        case "ID_0300_STDQNR":
                            if (vo.QuestionaireResult != null)
                                vo.QuestionaireResult.StdQuestionaire = new StdQuestionaireVO((Guid)dr[c]);
                            break;

                        case "ID_3100_CONTRACT":
                            vo.ContractId = (Guid)dr[c];
                            break;
                    }
                }
            }
            // IsLoaded is set from the flag alone, so even a row with no matching columns marks vo
            // loaded when populateBaseVO is true.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the activity-type part of a row into a TypeVO. It is used on vo.Type after
        /// populateVO has created that type from its id.
        /// </summary>
        public void populateTypeVO(TypeVO vo, DataRow dr)
        {
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (!dr[c].Equals(DBNull.Value))
                {
                    switch (c.ColumnName)
                    {
                        case "ID_0023_ACTTYPE":
                            vo.Id = (Guid)dr[c];
                            break;

                        case "NAME_0023_ACTTYPE":
                            vo.TypeName = dr[c].ToString();
                            break;

                        case "KEY_0023_ACTTYPE":
                            vo.TypeKey = dr[c].ToString();
                            break;

                        // The sort order is parsed from text, so a non-numeric value throws
                        // FormatException.
                        case "SORDER_0023_ACTTYPE":
                            vo.SortNo = int.Parse(dr[c].ToString());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fully joined activity from one wide row: the activity itself, then its type,
        /// owner org unit, referenced person or institution, district and schedule day, each filled
        /// by its own DO from the same DataRow.
        /// </summary>
        public void PopulateVOWithReferenced(ActivityVO vo, DataRow dr, bool populateBaseVO)
        {
            populateVO(vo, dr, populateBaseVO);
            // Marks the activity loaded even when populateBaseVO is false, which is how the list
            // queries call it.
            vo.IsLoaded = true;
            // vo.Type must have been set by populateVO, so the row needs a cTypeId or
            // ID_0023_ACTTYPE value. vo.Owner is later cast to UserVO, so the row also needs an
            // ID_0001_OWNER value.
            populateTypeVO(vo.Type, dr);
            vo.Type.IsLoaded = true;
            // One org unit from this row is added only when the owner's person exists and has none
            // yet. The list methods then merge further org units from duplicate rows.
            if (((UserVO)vo.Owner).Person != null && ((UserVO)vo.Owner).Person.OrgUnits.Count == 0)
            {
                BEOrgUnitVO beOrgUnit = new BEOrgUnitVO();
                OrgUnitDO.Instance.populateBEOrgUnitVO(beOrgUnit, dr);
                ((UserVO)vo.Owner).Person.OrgUnits.Add(beOrgUnit);
            }
            // Only the person and institution cases are filled in detail. Any other referenced VO
            // type keeps just the id set by getValueObject.
            if (vo.ReferencedObject != null)
            {
                PersonVO personRef = vo.ReferencedObject as PersonVO;
                if (personRef != null)
                {
                    PersonDO.Instance.populateVO(personRef, dr, false);
                }
                else
                {
                    InstitutionVO institutionRef = vo.ReferencedObject as InstitutionVO;
                    if (institutionRef != null)
                    {
                        InstitutionDO.Instance.populateVO(institutionRef, dr, false);
                    }
                }
            }
            // District and ScheduleDay exist only when populateVO saw their id columns, and they
            // are then filled from the same row without base fields.
            if (vo.District != null)
            {
                GeoUnitDO.Instance.populateVO(vo.District, dr, false);
            }
            if (vo.ScheduleDay != null)
            {
                ScheduleDayDO.Instance.populateVO(vo.ScheduleDay, dr, false);
            }
        }

        #endregion

        #region CRUD methods

        /// <summary>
        /// Loads one activity by vo.Id. It returns false and leaves vo as it was when the procedure
        /// returns no row. Otherwise it fills vo from the first row, with base fields.
        /// </summary>
        public bool find(ActivityVO vo)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_find",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                populateVO(vo, ds.Tables[0].Rows[0], true);
                // The state lookup runs after populateVO because it is given the filled activity.
                vo.State = welvolor.dalnetix.Data.Sql.ActivityStateDO.Instance.GetStateForActivity(vo);
            }
            return true;
        }

        /// <summary>
        /// Inserts or updates an activity through proc_T0200_ACTIVITY_save, and always returns
        /// true. Failures surface as exceptions from SqlHelper. pVO.Owner, pVO.Notes, pVO.PlanNote
        /// and pChangeUser.LoginName must be non-null, because each is dereferenced while the
        /// parameters are built.
        /// </summary>
        public bool save(ActivityVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            var param = new List<SqlParameter>();
            // InputOutput so the procedure can hand back the id; the value is read back into
            // pVO.Id after execution.
            param.Add(SqlHelper.createSqlParameter("@ID_0200", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ReferencedObject)));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_REFBE", SqlDbType.Int, getBeTypeId(pVO.ReferencedObject)));
            // A missing related object and one with Guid.Empty are both sent as NULL, and the same
            // rule applies to type, specialization and district below.
            param.Add(SqlHelper.createSqlParameter("@ID_0001_RELBE1", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject1 == null || pVO.ReferencedRelatedObject1.Id == Guid.Empty ? null : pVO.ReferencedRelatedObject1.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_RELBE1", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject1)));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_RELBE2", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject2 == null || pVO.ReferencedRelatedObject2.Id == Guid.Empty ? null : pVO.ReferencedRelatedObject2.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_RELBE2", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject2)));
            param.Add(SqlHelper.createSqlParameter("@ID_0023_ACTTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null || pVO.Type.Id == Guid.Empty ? null : pVO.Type.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_1001_SPECIALIZATION", SqlDbType.UniqueIdentifier, pVO.Specialization == null || pVO.Specialization.Id == Guid.Empty ? null : pVO.Specialization.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, pVO.District == null || pVO.District.Id == Guid.Empty ? null : pVO.District.Id));
            // The schedule-day link is always sent as NULL from this method and from SyncSave.
            param.Add(SqlHelper.createSqlParameter("@ID_0201_SCHEDULEDAY", SqlDbType.UniqueIdentifier, null));
            // DateTime.MinValue stands for "not set" in the VO and is sent as NULL. The reading
            // side turns NULL back into the untouched default.
            param.Add(SqlHelper.createSqlParameter("@DATEFROM_0200", SqlDbType.DateTime, pVO.DateFrom == DateTime.MinValue ? null : pVO.DateFrom));
            param.Add(SqlHelper.createSqlParameter("@DATETO_0200", SqlDbType.DateTime, pVO.DateTo == DateTime.MinValue ? null : pVO.DateTo));
            param.Add(SqlHelper.createSqlParameter("@TIMESTART_0200", SqlDbType.DateTime, pVO.TimeStart == DateTime.MinValue ? null : pVO.TimeStart));
            param.Add(SqlHelper.createSqlParameter("@TIMEEND_0200", SqlDbType.DateTime, pVO.TimeEnd == DateTime.MinValue ? null : pVO.TimeEnd));
            param.Add(SqlHelper.createSqlParameter("@TIMERANGE_0200", SqlDbType.Char, 1, mapTimeRangeTypeEnum(pVO.TimeRange)));
            // An empty string is stored as NULL. The sizes 2000 and 500 are the parameter lengths,
            // so the text is bounded to that length.
            param.Add(SqlHelper.createSqlParameter("@ACTNOTE_0200", SqlDbType.NVarChar, 2000, pVO.Notes.Equals("") ? (object)null : pVO.Notes));
            param.Add(SqlHelper.createSqlParameter("@PLANNOTE_0200", SqlDbType.NVarChar, 500, pVO.PlanNote.Equals("") ? (object)null : pVO.PlanNote));
            param.Add(SqlHelper.createSqlParameter("@COMPLETED_0200", SqlDbType.Int, (pVO.Completed==true)?1:0));
            param.Add(SqlHelper.createSqlParameter("@CLOSED_0200", SqlDbType.Int, (pVO.Closed==true)?1:0));
            // The change user's login is used for audit, and an empty login is sent as NULL.
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? (object)null : pChangeUser.LoginName));
            param.Add(SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog));
            param.Add(SqlHelper.createSqlParameter("@PERCENTAGE_DURATION_0200", SqlDbType.Decimal, pVO.PercentageDuration));
            param.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pVO.ContractId));

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_save",
                param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Copies the id returned by the procedure into the VO, so a new activity saved with
            // Guid.Empty gets its database id here.
            pVO.Id = (Guid)param[0].Value;
            pVO.IsLoaded = true;

            return true;
        }

        /// <summary>
        /// Save variant for synchronised data through proc_T0200_ACTIVITY_save_sync. Unlike save,
        /// it also sends the plan activity, the closed date, the report status and the add, change,
        /// flag and origin audit fields taken from the VO itself, instead of a change user and a
        /// change-log switch. It does not set IsLoaded.
        /// </summary>
        public bool SyncSave(ActivityVO pVO)
        {
            var param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_0200", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ReferencedObject)));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_REFBE", SqlDbType.Int, getBeTypeId(pVO.ReferencedObject)));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_RELBE1", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject1 == null || pVO.ReferencedRelatedObject1.Id == Guid.Empty ? null : pVO.ReferencedRelatedObject1.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_RELBE1", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject1)));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_RELBE2", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject2 == null || pVO.ReferencedRelatedObject2.Id == Guid.Empty ? null : pVO.ReferencedRelatedObject2.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0002_RELBE2", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject2)));
            param.Add(SqlHelper.createSqlParameter("@ID_0023_ACTTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null || pVO.Type.Id == Guid.Empty ? null : pVO.Type.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_1001_SPECIALIZATION", SqlDbType.UniqueIdentifier, pVO.Specialization == null || pVO.Specialization.Id == Guid.Empty ? null : pVO.Specialization.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, pVO.District == null || pVO.District.Id == Guid.Empty ? null : pVO.District.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0201_SCHEDULEDAY", SqlDbType.UniqueIdentifier, null));
            // Same NULL rule as the other references: no plan activity or Guid.Empty gives NULL.
            param.Add(SqlHelper.createSqlParameter("@ID_0200_PLAN_ACTIVITY", SqlDbType.UniqueIdentifier, pVO.PlanNextActivity == null || pVO.PlanNextActivity.Id == Guid.Empty ? null : pVO.PlanNextActivity.Id));
            param.Add(SqlHelper.createSqlParameter("@DATEFROM_0200", SqlDbType.DateTime, pVO.DateFrom == DateTime.MinValue ? null : pVO.DateFrom));
            param.Add(SqlHelper.createSqlParameter("@DATETO_0200", SqlDbType.DateTime, pVO.DateTo == DateTime.MinValue ? null : pVO.DateTo));
            param.Add(SqlHelper.createSqlParameter("@TIMESTART_0200", SqlDbType.DateTime, pVO.TimeStart == DateTime.MinValue ? null : pVO.TimeStart));
            param.Add(SqlHelper.createSqlParameter("@TIMEEND_0200", SqlDbType.DateTime, pVO.TimeEnd == DateTime.MinValue ? null : pVO.TimeEnd));
            param.Add(SqlHelper.createSqlParameter("@TIMERANGE_0200", SqlDbType.Char, 1, mapTimeRangeTypeEnum(pVO.TimeRange)));
            param.Add(SqlHelper.createSqlParameter("@ACTNOTE_0200", SqlDbType.NVarChar, 2000, pVO.Notes.Equals("") ? (object)null : pVO.Notes));
            param.Add(SqlHelper.createSqlParameter("@PLANNOTE_0200", SqlDbType.NVarChar, 500, pVO.PlanNote.Equals("") ? (object)null : pVO.PlanNote));
            param.Add(SqlHelper.createSqlParameter("@COMPLETED_0200", SqlDbType.Int, (pVO.Completed == true) ? 1 : 0));
            param.Add(SqlHelper.createSqlParameter("@CLOSED_0200", SqlDbType.Int, (pVO.Closed == true) ? 1 : 0));
            param.Add(SqlHelper.createSqlParameter("@DATECLOSED_0200", SqlDbType.DateTime, pVO.DateClosed == DateTime.MinValue ? null : pVO.DateClosed));
            // Required and NotRequired both go out as "NONE"; see mapReportStatusEnum.
            param.Add(SqlHelper.createSqlParameter("@ACTREPSTATUS_0200", SqlDbType.VarChar, 20, mapReportStatusEnum(pVO.ReportStatus)));
            param.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            param.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            // Fills a missing change date with the local clock before sending, which also changes
            // pVO for the caller.
            if (pVO.ChangedDate == DateTime.MinValue)
                pVO.ChangedDate = DateTime.Now;
            param.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            param.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            // The VO converts its own Origin value to the one-character code sent in @ORIGIN_0001.
            param.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
            param.Add(SqlHelper.createSqlParameter("@PERCENTAGE_DURATION_0200", SqlDbType.Decimal, pVO.PercentageDuration));
            param.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, pVO.ContractId));

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_save_sync",
                param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)param[0].Value;
            return true;
        }

        /// <summary>
        /// Saves an activity given as a raw row. The row goes through populateVO with base fields,
        /// so the audit columns reach the VO, and then through SyncSave(ActivityVO).
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                var vO = new ActivityVO();
                populateVO(vO, pData, true);
                return SyncSave(vO);
            }
            catch (Exception e)
            {
                // Attaches the failing row to the exception under "Params" and rethrows with the
                // bare throw, which keeps the original stack trace.
                e.Data.Add("Params", new DataRow[] {pData});
                throw;
            }

        }

        /// <summary>
        /// Deletes by pVO.Id, passing the change user's login (empty becomes NULL) and the
        /// change-log flag, and returns true once the procedure has run.
        /// </summary>
        public bool delete(ActivityVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[3];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pVO.Id);
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? (object)null : pChangeUser.LoginName);
            param[index++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_delete",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)param[0].Value;
            return true;
        }

        #endregion

        /// <summary>
        /// Loads all activities of one owner on one schedule date, filled with base fields. It
        /// links each activity to pDay, stores the list on pDay.Activities and returns the same
        /// list.
        /// </summary>
        public ArrayList findForScheduleDay(ScheduleDayVO pDay)
        {
            var list = new ArrayList();

            try
            {
                SqlParameter[] param = new SqlParameter[2];
                param[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pDay.Owner.Id);
                param[1] = SqlHelper.createSqlParameter("@DATE_0201", SqlDbType.DateTime, pDay.Date);

                DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_find_by_ScheduleDay",
                    param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var vO = new ActivityVO();
                    populateVO(vO, dr, true);
                    // Each activity points back to the caller's ScheduleDayVO instead of a new one
                    // built from the row.
                    vO.ScheduleDay = pDay;
                    list.Add(vO);

                    // The referenced person or institution is filled with base fields from the
                    // same row. The casts require that the type group matches the VO class that
                    // getValueObject created.
                    if (vO.ReferencedObjectTypeGroup == TypeVO.TypeGroup.Persons)
                    {
                        PersonDO.Instance.populateVO((PersonVO)vO.ReferencedObject, dr, true);
                    }
                    else if (vO.ReferencedObjectTypeGroup == TypeVO.TypeGroup.Institutions)
                    {
                        InstitutionDO.Instance.populateVO(vO.ReferencedObject as InstitutionVO, dr, true);
                    }
                }
            }
            catch (SqlException ex)
            {
                // On a SQL failure a separate connection is opened only to report its state and
                // server version. Then the error is rethrown as BaseException, with the
                // SqlException kept as the inner exception.
                var connection = SqlConnector.SafeOpenConnection(false);
                var errorMsg = "FindForScheduleDay failed. Connection state: " + connection.State +
                               ", Server version: " + connection.ServerVersion;
                connection.Close();
                throw new BaseException(errorMsg, ex);
            }

            // Reached only when no SqlException was thrown, so pDay.Activities is left unchanged
            // on failure.
            pDay.Activities = list;
            return list;
        }

        /// <summary>
        /// Sets or clears the link from pVO to a planned next activity. Passing Guid.Empty sends
        /// NULL, which the procedure receives as no link. pVO.PlanNextActivity is not updated here.
        /// </summary>
        public bool updatePlanActivity(ActivityVO pVO, Guid pPlanActivityId, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[4];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pVO.Id);
            param[index++] = SqlHelper.createSqlParameter("@ID_0200_PLAN_ACTIVITY", SqlDbType.UniqueIdentifier, pPlanActivityId.Equals(Guid.Empty) ? null : pPlanActivityId);
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? (object)null : pChangeUser.LoginName);
            param[index++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_update_PLAN_ACTIVITY",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)param[0].Value;
            return true;
        }

        /// <summary>
        /// Closes the activity in the database, then marks the in-memory VO closed.
        /// </summary>
        public bool close(ActivityVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[3];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pVO.Id);
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? (object)null : pChangeUser.LoginName);
            param[index++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_close",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Update ValueObject
            pVO.Closed = true;
            // DateClosed is set from the local clock and is not read back from the database.
            pVO.DateClosed = DateTime.Now;

            return true;
        }

        /// <summary>
        /// Writes only the report status text, with audit data, for pVO.Id.
        /// </summary>
        public bool updateContactReportStatus(ActivityVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[4];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pVO.Id);
            // Unlike the other VarChar parameters here, no size is passed for the status text.
            param[index++] = SqlHelper.createSqlParameter("@ACTREPSTATUS_0200", SqlDbType.VarChar, mapReportStatusEnum(pVO.ReportStatus));
            param[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? (object)null : pChangeUser.LoginName);
            param[index++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            SqlHelper.ExecuteNonQuery("proc_T0200_ACTIVITY_update_ACTREPSTATUS",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)param[0].Value;
            return true;
        }

        /// <summary>
        /// Returns ValueObjects of Activities (for Lists)
        /// </summary>
        public List<ActivityVO> findForReferencedObject(IValueObject pReferencedObject, List<UserVO> pAllowedUsers)
        {
            // Lists the activities referencing one business object, limited to the given owners.
            // The procedure can return several rows for the same activity, one for each extra
            // owner org unit, and these rows are merged by activity id.
            var paramList = new List<SqlParameter>();
            QueryHelper.AddParameter(paramList, "@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pReferencedObject.Id);
            // The allowed users' ids are sent as one array parameter, so an empty list sends an
            // empty set.
            QueryHelper.AddIdArrayParam(paramList, "@ID_0090_OWNER_ARRAY", pAllowedUsers.Select(x => x.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_find_by_ReferencedBE",
                paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Keyed by activity id; the first row seen for an id gives the VO that is returned.
            var activties = new Dictionary<Guid, ActivityVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, false);
                if (activties.ContainsKey(vO.Id))
                {
                    // Repeated rows add to the kept VO. For rows with the same id and
                    // IsContactReportAllowed values 0, 1, 0, the kept VO ends true, and the org
                    // units of rows two and three are appended to its owner's person.
                    activties[vO.Id].IsContactReportAllowed |= vO.IsContactReportAllowed;
                    if (vO.Owner is UserVO && activties[vO.Id].Owner is UserVO)
                        ((UserVO) activties[vO.Id].Owner).Person.OrgUnits.AddRange(((UserVO) vO.Owner).Person.OrgUnits);
                }
                else
                {
                    activties.Add(vO.Id, vO);
                }
                // Fills owner details from the row after the merge.
                UserDO.Instance.populateVO(vO.Owner as UserVO, dr, false);
            }
            return activties.Values.ToList();
        }

        /// <summary>
        /// Lists activities for the persons of one institution, each wrapped with the person's sort
        /// name and institution-unit name. Rows for the same activity are merged as in
        /// findForReferencedObject.
        /// </summary>
        public List<PersonActivityVO> FindForInstitutionPersons(Guid institutionId)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = SqlHelper.createSqlParameter("@INSTITUTION_ID", SqlDbType.UniqueIdentifier, institutionId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_find_for_Institution_Persons",
            param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            var activities = new Dictionary<Guid, PersonActivityVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, false);
                // An entry whose Activity is null is not merged. Its id then goes to the Add
                // branch, which throws ArgumentException because the key already exists.
                if (activities.ContainsKey(vO.Id) && activities[vO.Id].Activity != null)
                {
                    activities[vO.Id].Activity.IsContactReportAllowed |= vO.IsContactReportAllowed;
                    if (vO.Owner is UserVO && activities[vO.Id].Activity.Owner is UserVO
                            && ((UserVO)vO.Owner).Person != null)
                    {
                        ((UserVO)activities[vO.Id].Activity.Owner).Person.OrgUnits.AddRange(((UserVO)vO.Owner).Person.OrgUnits);
                    }
                }
                else
                {
                    // The person name and unit name come only from the first row for an activity.
                    // These two columns must exist, or the indexer throws ArgumentException.
                    var personName = dr["PERSONSACTIVITY_SORTNAME"].ToString();
                    var personOrgUnit = dr["PERSONSACTIVITY_INSTUNIT_NAME"].ToString();
                    activities.Add(vO.Id, new PersonActivityVO(vO, personName,personOrgUnit));
                }

                UserDO.Instance.populateVO(vO.Owner as UserVO, dr, false);
            }

            return new List<PersonActivityVO>(activities.Values);
        }

        #region Summary counts methods

        /// <summary>
        /// Asks the database for the contact-report status of an activity. It sets
        /// pActivity.ReportStatus and replaces pResult with the matching questionnaire result, or
        /// with null when none applies. An activity already Completed returns at once, and pResult
        /// keeps its value.
        /// </summary>
        public void getReportStatus(ActivityVO pActivity, ref StdQnrResultVO pResult)
        {
            if (pActivity.ReportStatus == ActivityVO.ActivityReportStatus.Completed)
            {
                // no need to check again
                return;
            }

            int index = 0;
            SqlParameter[] param = new SqlParameter[4];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pActivity.Id);
            // @Status, @ID_0301_STDQNRRESULT and @ID_0300_STDQUESTIONAIRE are InputOutput and are
            // read back after execution: param[1] is the status code, param[2] the result id and
            // param[3] the questionnaire id.
            param[index++] = SqlHelper.createSqlParameter("@Status", ParameterDirection.InputOutput, SqlDbType.Int, 0);
            param[index++] = SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null);
            param[index++] = SqlHelper.createSqlParameter("@ID_0300_STDQUESTIONAIRE", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_get_ReportStatus",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The status code must come back as an int. Codes outside 0 to 4 fall to default,
            // which leaves both the activity and pResult unchanged.
            int status = (int)param[1].Value;
            switch (status)
            {
                case 0:
                    pActivity.ReportStatus = ActivityVO.ActivityReportStatus.Unknown;
                    pResult = null;
                    break;
                case 1:
                    pActivity.ReportStatus = ActivityVO.ActivityReportStatus.NotRequired;
                    pResult = null;
                    break;
                // Required builds a new, empty result around the questionnaire id, so param[3]
                // must be non-NULL here. The second result table lists the questionnaires that can
                // be chosen.
                case 2:
                    pActivity.ReportStatus = ActivityVO.ActivityReportStatus.Required;
                    pResult = new StdQnrResultVO();
                    pResult.StdQuestionaire = new StdQuestionaireVO((Guid)param[3].Value);
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        var qnrVO = new StdQuestionaireVO();
                        new StdQuestionaireDO().populateVO(qnrVO, row, true);
                        pResult.AvailableQuestionaires.Add(qnrVO);
                    }
                    break;
                // For NotCompleted, a result id creates a new result, and a questionnaire id is
                // then attached to whatever pResult holds at that point. When both ids are NULL,
                // pResult becomes null.
                case 3:
                    pActivity.ReportStatus = ActivityVO.ActivityReportStatus.NotCompleted;
                    if (!param[2].Value.Equals(DBNull.Value))
                    {
                        pResult = new StdQnrResultVO((Guid)param[2].Value);
                    }
                    if (!param[3].Value.Equals(DBNull.Value))
                    {
                        pResult.StdQuestionaire = new StdQuestionaireVO((Guid)param[3].Value);
                    }
                    if (param[2].Value.Equals(DBNull.Value) && param[3].Value.Equals(DBNull.Value))
                    {
                        pResult = null;
                    }
                    break;
                // Completed follows the same steps as case 3, and also sets IsCompleted when a
                // questionnaire id is present.
                case 4:
                    pActivity.ReportStatus = ActivityVO.ActivityReportStatus.Completed;
                    if (!param[2].Value.Equals(DBNull.Value))
                    {
                        pResult = new StdQnrResultVO((Guid)param[2].Value);
                    }
                    if (!param[3].Value.Equals(DBNull.Value))
                    {
                        pResult.StdQuestionaire = new StdQuestionaireVO((Guid)param[3].Value);
                        pResult.IsCompleted = true;
                    }
                    if (param[2].Value.Equals(DBNull.Value) && param[3].Value.Equals(DBNull.Value))
                    {
                        pResult = null;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns activity counts per period and status for one referenced object. Guid.Empty for
        /// the owner and DateTime.MinValue for either date are sent as NULL.
        /// </summary>
        public List<ActivityVO.Counts> getCountsForRefObjPeriodOwner(Guid pReferencedObjectId, Guid pOwnerId, DateTime pDateFrom, DateTime pDateTo)
        {
            var listCounts = new List<ActivityVO.Counts>();
            var param = new SqlParameter[4];
            param[0] = SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pReferencedObjectId);
            param[1] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerId.Equals(Guid.Empty) ? null : pOwnerId);
            param[2] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom.Equals(DateTime.MinValue) ? null : pDateFrom);
            param[3] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo.Equals(DateTime.MinValue) ? null : pDateTo);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_counts_by_RefBe_Period_Owner",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Rows from every returned table go into one flat list. Each row must carry ACT_PERIOD
            // as a DateTime and ACT_COUNT as an int.
            foreach (DataTable table in ds.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    listCounts.Add(new ActivityVO.Counts((DateTime)row["ACT_PERIOD"], (int)row["ACT_COUNT"], (row["ACT_STATUS"]).ToString()));
                }
            }

            return listCounts;
        }

        [Obsolete("Doesn't use activity targets")]
        public async Task<DataSet> GetListForOwnerInTimeRangeAsync(Guid pOwnerId, DateTime pDateFrom, 
            DateTime pDateTo, List<string> pSearchColumnsPerson = null, 
            List<string> pSearchColumnsInstitution = null, List<string> pProfileList = null, Guid? selectedTargetId = null, List<string> pSearchColumnsActivity = null)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerId.Equals(Guid.Empty) ? null : pOwnerId));
            parameters.Add(SqlHelper.createSqlParameter("@DATEFROM_0200", SqlDbType.DateTime, pDateFrom.Equals(DateTime.MinValue) ? null : pDateFrom));
            parameters.Add(SqlHelper.createSqlParameter("@DATETO_0200", SqlDbType.DateTime, pDateTo.Equals(DateTime.MinValue) ? null : pDateTo));
            // Person and institution columns are joined bare, so ["A","B"] becomes "A,B".
            parameters.Add(SqlHelper.createSqlParameter("@column_list_person", SqlDbType.VarChar, 8000, (pSearchColumnsPerson == null || pSearchColumnsPerson.Count == 0) ? (object) null : string.Join(",", pSearchColumnsPerson.ToArray())));
            parameters.Add(SqlHelper.createSqlParameter("@column_list_institution", SqlDbType.VarChar, 8000, (pSearchColumnsInstitution == null || pSearchColumnsInstitution.Count == 0) ? (object) null : string.Join(",", pSearchColumnsInstitution.ToArray())));
            // Profile and activity column lists are quoted instead, so ["A","B"] becomes
            // "'A','B'".
            parameters.Add(SqlHelper.createSqlParameter("@profiles_column_list", SqlDbType.VarChar, 8000, (pProfileList == null || pProfileList.Count == 0) ? (object) null : "'" + string.Join("','", pProfileList.ToArray()) + "'"));
            if (selectedTargetId != null)
            {
                parameters.Add(SqlHelper.createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, selectedTargetId.Value));
            }
            parameters.Add(SqlHelper.createSqlParameter("@activity_column_list", SqlDbType.VarChar, 8000, (pSearchColumnsActivity == null || pSearchColumnsActivity.Count == 0) ? (object) null : "'" + string.Join("','", pSearchColumnsActivity.ToArray()) + "'"));

            DataSet ds = await SqlHelper.ExecuteDataSetAsync("proc_T0200_ACTIVITY_get_for_Owner_in_timerange",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);

            return ds;
        }

        /// <summary>
        /// Counts an owner's activities of one type, optionally for one referenced object.
        /// Guid.Empty for the owner or type, DateTime.MinValue for either date, and a null RefBeId
        /// are sent as NULL. The scalar result must be an int.
        /// </summary>
        public int getCountForOwnerRefBeTypeInTimeRange(Guid pOwnerId, 
            DateTime pDateFrom, DateTime pDateTo, Guid activityTypeId, Guid? RefBeId)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerId.Equals(Guid.Empty) ? null : pOwnerId));
            parameters.Add(SqlHelper.createSqlParameter("@DATEFROM_0200", SqlDbType.DateTime, pDateFrom.Equals(DateTime.MinValue) ? null : pDateFrom));
            parameters.Add(SqlHelper.createSqlParameter("@DATETO_0200", SqlDbType.DateTime, pDateTo.Equals(DateTime.MinValue) ? null : pDateTo));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_ACTTYPE", SqlDbType.UniqueIdentifier, activityTypeId.Equals(Guid.Empty) ? null : activityTypeId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, RefBeId.HasValue? RefBeId.Value : null));

            return (int)SqlHelper.ExecuteScalar("proc_T0200_ACTIVITY_counts_by_RefBe_Period_Owner_ActivityType",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Renames homepage field keys to the column names that the schedule-day planner procedure
        /// knows. FindForHomePagePlannerAsync renames the result columns back, so the homepage sees
        /// its own keys.
        /// </summary>
        private static readonly Dictionary<string, string> HomepagePlannerColumnMap = new Dictionary<string, string>
        {
            {"REP_NAME", "OWNER_NAME"},
            {"NAME_0023", "NAME_0023_ACTTYPE"},
            {"TIMESTART_0200", "cTimeStart"},
            {"TIMEEND_0200", "cTimeEnd"},
            {"TIMERANGE_0200", "cTimeRange"},
            {"DATE_0201", "DATEFROM_0200"},
            
            {"PERSON_FNAME", "FNAME_0010"},
            {"PERSON_MNAME", "MNAME_0010"},
            {"PERSON_LNAME", "LNAME_0010"},
            {"PERSON_TITLE1", "TITLE1_0010"},
            {"PERSON_TITLE2", "TITLE2_0010"},
            {"PERSON_GENDER", "GENDER_0010"},
            {"PERSON_BIRTHDATE", "BIRTHDATE_0010"},
            {"PERSON_RC", "RC_0010"},
            {"PERSON_ICO", "ICO_0010"},
            
            {"SPECIALIZATION1_NAME", "SPECIALIZATION_NAME"},

            {"ADDRESS_SORTNAME", "PERS_ADR_SORTNAME_0011"},
            {"ADDRESS_PRINTNAME", "PERSON_ADDRESS"},
            {"ADDRESS_ADDLINE1", "PERS_ADR_ADDLINE1_0011"},
            {"ADDRESS_CITY", "PERS_ADR_CITY_0011"},
            {"ADDRESS_PARISH", "PERS_ADR_PARISH_0011"},
            {"ADDRESS_ZIP", "PERS_ADR_ZIP_0011"},
            {"ADDRESS_PHONEWORK1", "PERS_ADR_PHONEWORK1_0011"},
            {"ADDRESS_PHONEWORK2", "PERS_ADR_PHONEWORK2_0011"}, 
            {"ADDRESS_PHONEWORK3", "PERS_ADR_PHONEWORK3_0011"},
            {"ADDRESS_PHONECELL", "PERS_ADR_PHONECELL_0011"},
            {"ADDRESS_PHONEWORK4", "PERS_ADR_PHONEHOME_0011"},
            {"ADDRESS_EMAILWORK", "PERS_ADR_EMAILWORK_0011"},

            {"WORPLACE_VISITPRESSURE", "WORKPLACE_VISITPRESSURE"},

            
            {"INSTITUTION_NAME", "NAME_0012"},
            {"CONTACTINFO_LINE1", "INST_ADR_ADDLINE1_0011"},
            {"CONTACTINFO_CITY", "INST_ADR_CITY_0011"},
            {"CONTACTINFO_PARISH", "INST_ADR_PARISH_0011"},
            {"CONTACTINFO_ZIP", "INST_ADR_ZIP_0011"},
            {"CONTACTINFO_PHONEWORK1", "INST_ADR_PHONEWORK1_0011"},
            {"CONTACTINFO_PHONEWORK2", "INST_ADR_PHONEWORK2_0011"},
            {"CONTACTINFO_PHONEWORK3", "INST_ADR_PHONEWORK3_0011"},
            {"CONTACTINFO_PHONECELL", "INST_ADR_PHONECELL_0011"},
            {"CONTACTINFO_PHONEHOME", "INST_ADR_PHONEHOME_0011"},
            {"CONTACTINFO_EMAILWORK", "INST_ADR_EMAILWORK_0011"},



        };

        /// <summary>
        /// Runs the planner query for the homepage. It copies the config, drops hidden fields, adds
        /// the DATEFROM_0200 and KEY_0023 fields, swaps mapped keys to planner names, runs
        /// FindForScheduleDayPlannerAsync, then renames the result columns to the homepage keys.
        /// </summary>
        public static async Task<DataSet> FindForHomePagePlannerAsync(
            SearchConfigVO config,
            UserVO owner = null, 
            DateTime? dateFrom = null,
            DateTime? dateTo = null, 
            Guid? selectedTargetId = null)
        {
            // The caller's config is cloned so that the fields can be removed and added here
            // without touching the caller's list.
            var newConfig = (SearchConfigVO) config.Clone();
            newConfig.Fields.RemoveAll(f => f.Hidden);
            // The config must contain a group with key ACTIVITY, or First throws
            // InvalidOperationException.
            var plannerGroup = newConfig.Groups.First(g => g.Key == "ACTIVITY");
            newConfig.Fields.Add(new SearchConfigFieldVO(newConfig, plannerGroup) { Key = "DATEFROM_0200" });
            newConfig.Fields.Add(new SearchConfigFieldVO(newConfig, plannerGroup) { Key = "KEY_0023" });


            var replacements = new List<SearchConfigFieldVO>();
            // For "REP_NAME", the field is cloned and given ShortName "REP_NAME" and Key
            // "OWNER_NAME", and the clone replaces it in the list. Fields not in the map keep
            // their keys.
            for (int i = 0; i < newConfig.Fields.Count; i++)
            {
                var field = newConfig.Fields[i];
                string newKey;
                if (!HomepagePlannerColumnMap.TryGetValue(field.Key, out newKey)) 
                    continue;

                // Cloning before the rewrite means the original field object, which may also sit
                // in the caller's config, keeps its key.
                field = (SearchConfigFieldVO) field.Clone();
                field.ShortName = field.Key;
                field.Key = newKey;
                newConfig.Fields[i] = field;
                replacements.Add(field);
            }
          
            // Owners, type and the explicit owner list are not used here. Targeted activities are
            // not included, and only the single owner, if given, narrows the query.
            var ds = await FindForScheduleDayPlannerAsync(newConfig, owner, dateFrom, dateTo, null, false, selectedTargetId,null).ConfigureAwait(false);
            // A result column named OWNER_NAME matches the rewritten field and is renamed back to
            // "REP_NAME". Columns with no rewritten field keep their names.
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                var newCol = replacements.FirstOrDefault(f => f.Key == dc.ColumnName);
                if (newCol == null) 
                    continue;

                dc.ColumnName = newCol.ShortName;
            }

            return ds;
        }

        /// <summary>
        /// Builds the parameters for the schedule-day planner procedure from filters and a search
        /// config, and returns the raw DataSet. Dates, type and target are sent only when given, so
        /// the procedure's own defaults apply otherwise.
        /// </summary>
        public static async Task<DataSet> FindForScheduleDayPlannerAsync(
            SearchConfigVO config,
            UserVO owner = null, 
            DateTime? dateFrom = null, 
            DateTime? dateTo = null, 
            ActivityTypeVO type = null, 
            bool findActivitiesWhereTarget = false, 
            Guid? selectedTargetId = null,
            List<UserVO> owners = null)
        {

            var param = new List<SqlParameter>();
            // A single owner is merged into the owner list only when that list is missing or
            // empty; a caller-supplied list gets the owner added in place.
            if (owner != null)
            {
                if (owners == null)
                {
                    owners = new List<UserVO>();
                }
                if (owners.Count == 0)
                {
                    owners.Add(owner);
                }
            }
            // With neither owner nor owners, a null id array is passed to the helper.
            QueryHelper.AddIdArrayParam(param, "@ID_0090_OWNERS", owners?.Select(x => x.Id).ToArray());
            
            if (dateFrom != null)
            {
                param.Add(SqlHelper.createSqlParameter("@DateFrom", SqlDbType.DateTime, dateFrom.Value));
            }

            if (dateTo != null)
            {
                param.Add(SqlHelper.createSqlParameter("@DateTo", SqlDbType.DateTime, dateTo.Value));
            }

            if (type != null)
            {
                param.Add(SqlHelper.createSqlParameter("@ID_0023_ACTTYPE", SqlDbType.UniqueIdentifier, type.Id));
            }

            param.Add(SqlHelper.createSqlParameter("@IncludeTargetedActivities", SqlDbType.Bit, findActivitiesWhereTarget)); 
            
            // Hidden fields are filtered here too, so callers may pass a config that still
            // contains them.
            var usedFields = config.Fields.Where(f => !f.Hidden).ToList();

            //activity state columns
            var stateTypes = string.Join(",",
             usedFields.Where(f=>f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.ActivityState)
                 .Select(f=>f.Key.Replace("ACTSTATE_", "")));
            // Activity-state fields have keys of the form ACTSTATE_x, and only the x part is sent,
            // joined with commas.
            param.Add(SqlHelper.createSqlParameter("@StateColumns", SqlDbType.NVarChar, stateTypes));
            
            if (selectedTargetId != null)
            {
                param.Add(SqlHelper.createSqlParameter("@TARGET_cycle", SqlDbType.UniqueIdentifier, selectedTargetId.Value)); 
            }

            //profile columns
            var queryProfileCols = 
                usedFields.Where(f => f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DynField)
                .Select(f=> new Guid(f.Key.Replace("DF_", "")));
            // Dynamic-field keys have the form DF_ followed by a Guid. The Guid part is parsed, so
            // any other suffix throws FormatException, and the ids are joined by buildIdListSQL.
            var allProfileCols = BaseDO.buildIdListSQL(queryProfileCols,false);

            param.Add(SqlHelper.createSqlParameter("@AllProfileColumns", SqlDbType.NVarChar, allProfileCols));


            //activity columns
            string activityCols = String.Join(",", (from field in usedFields where field.Group.Key == "ACTIVITY" select field.Key).ToArray());
            // The activity column list is sent only when at least one visible field is in the
            // ACTIVITY group; -1 gives the parameter unlimited size.
            if (!string.IsNullOrEmpty(activityCols))
                param.Add(SqlHelper.createSqlParameter("@activity_column_list", SqlDbType.VarChar, -1, activityCols));


            // Every visible field that is neither a dynamic field nor an activity state counts as
            // a basic column, including the ACTIVITY-group fields already listed above.
            List<string> basicFields = usedFields.Where(f => f.MainFieldType != SearchConfigFieldVO.AsociatedFieldType.DynField
                                                             && f.MainFieldType != SearchConfigFieldVO.AsociatedFieldType.ActivityState)
                .Select(x => x.Key).ToList();

            param.Add(SqlHelper.createSqlParameter("@BasicFields", SqlDbType.VarChar, string.Join(",", basicFields)));
            
            DataSet ds = await SqlHelper.ExecuteDataSetAsync("proc_T0200_ACTIVITY_find_by_ScheduleDay_planner",
                param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);

            return ds;
        }


        /// <summary>
        /// Returns StdQnrResult of double-visit summary for input parameters
        /// </summary>
        /// <param name="pOwner"></param>
        /// <param name="pRefbe"></param>
        /// <param name="pDate"></param>
        /// <returns>Guid of StdQnrResult (into table T0301.ID_0301)</returns>
        public Guid getDblVisSumQnrId(Guid pOwner, Guid pRefbe, DateTime pDate)
        {
            // Returns Guid.Empty when the procedure returns no value. Otherwise the scalar must be
            // a Guid.
            Guid result = Guid.Empty;

            var param = new SqlParameter[3];
            param[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwner);
            param[1] = SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pRefbe);
            param[2] = SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate);

            object id = SqlHelper.ExecuteScalar("proc_T0200_ACTIVITY_get_DblVisSumQnrId",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (id != null)
            {
                result = (Guid)id;
            }

            return result;
        }

        /// <summary>
        /// Returns the questionnaire of an activity, or null when the procedure returns no row.
        /// Only the first cell of the first row is read.
        /// </summary>
        public StdQuestionaireVO getSTDQuestionaire(ActivityVO pActivity)
        {
            int index = 0;
            SqlParameter[] param = new SqlParameter[1];
            param[index++] = SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, pActivity.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_get_QuestionaireID",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // The cell is read through its text form, so it must hold a Guid or its string
                // representation.
                return new StdQuestionaireVO(new Guid(ds.Tables[0].Rows[0][0].ToString()));
            }
            else
            {
                return null;
            }
        }

        public List<ActivityVO> getListForRefBe2InTimeRangeWithCR(UserVO user, DateTime dateFrom, DateTime dateTo, bool pWithCompletedCR)
        {
            var list = new List<ActivityVO>();

            var param = new SqlParameter[4];
            // getParameterValue converts the user and the dates into parameter values before they
            // are sent.
            param[0] = SqlHelper.createSqlParameter("@ID_0001_REFBE2", SqlDbType.UniqueIdentifier, getParameterValue(user));
            param[1] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(dateFrom));
            param[2] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(dateTo));
            param[3] = SqlHelper.createSqlParameter("@ONLY_COMPLETED", SqlDbType.Bit, pWithCompletedCR);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_getListForRefBe2InTimeRangeWithCR",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // A null DataSet, no tables or no rows all give an empty list, never null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, true);
                UserDO.Instance.populateVO((UserVO)vO.Owner, dr, populateBaseVO: false);
                list.Add(vO);
            }
            return list;
        }

        /// <summary>
        /// Returns all activities with state data for a user as a raw DataSet. The profile and
        /// state column lists come from the visible fields, built the same way as in
        /// FindForScheduleDayPlannerAsync.
        /// </summary>
        public async Task<DataSet> getAllStateActiviesForUser(UserVO userVO, SearchConfigVO pSearchConfig)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier,
                getParameterValue(userVO)));


            // Keys are DF_ followed by a Guid. Any other suffix makes new Guid throw.
            var queryProfileCols = 
                pSearchConfig.Fields.Where(f => !f.Hidden 
                    && f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DynField)
                .Select(f=> new Guid(f.Key.Replace("DF_", "")));
            var allProfileCols = BaseDO.buildIdListSQL(queryProfileCols,false);

            parameters.Add(SqlHelper.createSqlParameter("@ProfileColumns", SqlDbType.NVarChar, allProfileCols));

            // ACTSTATE_ prefixes are stripped, so the keys ACTSTATE_A and ACTSTATE_B become "A,B".
            var stateTypes = string.Join(",",
                pSearchConfig.Fields.Where(f => 
                    !f.Hidden && f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.ActivityState)
                    .Select(f=>f.Key.Replace("ACTSTATE_", "")));
            parameters.Add(SqlHelper.createSqlParameter("@StateColumns", SqlDbType.NVarChar, stateTypes));

            return await SqlHelper.ExecuteDataSetAsync("proc_T0200_ACTIVITY_get_all_state_activity_for_user",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);

            
        }

        /// <summary>
        /// Returns the activities available to a user for state shifts as a raw DataSet, using a
        /// state-shift-right procedure instead of a T0200 one.
        /// </summary>
        public DataSet getActiveStateActiviesForUser(UserVO userVO)
        {
            var parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier,
                getParameterValue(userVO)));
            return SqlHelper.ExecuteDataset("proc_T0026_STATESHIFTRIGHT_get_available_activities_for_user",
                parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

       

        /// <summary>
        /// Lists the owner's activities given to proc_T0200_ACTIVITY_list_for_open for the given
        /// start date, each filled with its referenced objects and base fields. No data gives an
        /// empty list.
        /// </summary>
        public List<ActivityVO> getActivitiesForOpenAT(Guid userId, DateTime dateFrom)
        {
            var list = new List<ActivityVO>();

            var param = new SqlParameter[2];
            param[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(userId));
            param[1] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(dateFrom));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_list_for_open",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, true);
                list.Add(vO);
            }
            return list;
        }

        /// <summary>
        /// Counterpart to getActivitiesForOpenAT using proc_T0200_ACTIVITY_list_for_close and an
        /// end date.
        /// </summary>
        public List<ActivityVO> getActivitiesForCloseAT(Guid userId, DateTime dateTo)
        {
            var list = new List<ActivityVO>();

            var param = new SqlParameter[2];
            param[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(userId));
            param[1] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(dateTo));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_list_for_close",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, true);
                list.Add(vO);
            }
            return list;
        }

        /// <summary>
        /// Returns the day after the user's last closed day, or DateTime.MinValue when the
        /// procedure returns nothing.
        /// </summary>
        public DateTime GetFODForUser(Guid userId)
        {
            DateTime fod;
            fod = DateTime.MinValue;

            var param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(userId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_last_closed_day",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return fod;
            }

            // Every cell of every row is parsed in turn, so the value left is from the last cell.
            // A cell that fails to parse resets fod to DateTime.MinValue.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                foreach (DataColumn c in dr.Table.Columns)
                {
                    DateTime.TryParse(dr[c].ToString(), out fod);
                }
            }
            // DateTime.MinValue is returned as is, because it stands for "none". A last closed day
            // D becomes D plus one day.
            return fod == DateTime.MinValue ? fod : fod.AddDays(1);
        }

        /// <summary>
        /// Lists every activity of one activity type, each filled with its referenced objects and
        /// base fields. No data gives an empty list.
        /// </summary>
        public List<ActivityVO> GetActivitiesOfType(Guid id)
        {
            var list = new List<ActivityVO>();

            var param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0023_ACTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_list_by_type",
                param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vO = new ActivityVO();
                PopulateVOWithReferenced(vO, dr, true);
                list.Add(vO);
            }
            return list;
        }

        /// <summary>
        /// Returns how many activities the user owns, read from the result set as text and parsed
        /// to an int.
        /// </summary>
        public int getCountForOwner(Guid userId)
        {
            var count = 0;

            var param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(userId));

            // Passes 300 as the timeout where the other calls pass COMMAND_TIMEOUT.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0200_ACTIVITY_get_count_for_owner", param, CommandType.StoredProcedure,
                300);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return 0;
            }

            // Each cell is parsed in turn and the last cell wins. A cell that is not a number
            // leaves the count at 0.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                foreach (DataColumn c in dr.Table.Columns)
                {
                    int.TryParse(dr[c].ToString(), out count);
                }
            }
            return count;
        }
        #endregion
    }
}
