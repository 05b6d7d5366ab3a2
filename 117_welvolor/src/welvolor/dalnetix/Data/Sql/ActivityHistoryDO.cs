/*
 * Turns rows of the ACTIVITY_HISTORY table into ActivityHistoryVO objects one column at a time,
 * and turns such an object back into the parameters used to save it. PopulateColumn handles one
 * column name and value per call and fills the matching property, building id-only value objects
 * for foreign keys. Three referenced objects are each stored as a pair of columns, an id and a
 * type number, which PopulateColumn combines across two separate calls. PrepareSaveParameters does
 * the reverse and sends each reference as that same id and type pair. It also stamps the change
 * date on the passed object when none was set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class ActivityHistoryDO : BaseDOgeneric<ActivityHistoryDO, ActivityHistoryVO>
    {
        protected override int TableNo
        {
            get { return (int)Tabel.T1200_ACTIVITY_HISTORY; }
        }

        protected override string TableName
        {
            get { return "ACTIVITY_HISTORY"; }
        }

        /// <summary>
        /// Expects one call per column of a row, and most values are cast straight to the column's
        /// type. Of all the cases, only DATEFROM, DATETO, TIMESTART, TIMEEND and DATECLOSED test
        /// for DBNull themselves.
        /// </summary>
        public override void PopulateColumn(ActivityHistoryVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_1200":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0200":
                    vo.ActivityId = (Guid)value;
                    break;
                case "ID_0001_OWNER":
                    vo.Owner = new UserVO((Guid)value);
                    break;
                case "ID_0023_ACTTYPE":
                    vo.Type = new ActivityTypeVO((Guid)value);
                    break;
                // The id and the type of the referenced object arrive in separate columns, and
                // either may come first. If the id comes first, an UnknownVO placeholder holds it
                // until the type column replaces the object. The same pattern repeats for both
                // related objects below.
                case "ID_0001_REFBE":
                    if (vo.ReferencedObject == null)
                    {
                        vo.ReferencedObject = new UnknownVO();
                    }

                    vo.ReferencedObject.Id = (Guid)value;
                    break;
                // getValueObject receives the type number and the id seen so far, or Guid.Empty if
                // the id column has not been read yet. In that case the later ID_0001_REFBE call
                // writes the id into whatever object is present by then.
                case "ID_0002_REFBE":
                    vo.ReferencedObject = getValueObject((int)value, vo.ReferencedObject == null ? Guid.Empty : vo.ReferencedObject.Id);
                    break;
                case "ID_0001_RELBE1":
                    if (vo.ReferencedRelatedObject1 == null)
                    {
                        vo.ReferencedRelatedObject1 = new UnknownVO();
                    }

                    vo.ReferencedRelatedObject1.Id = (Guid)value;
                    break;
                case "ID_0002_RELBE1":
                    vo.ReferencedRelatedObject1 = getValueObject((int)value, vo.ReferencedRelatedObject1 == null ? Guid.Empty : vo.ReferencedRelatedObject1.Id);
                    break;
                case "ID_0001_RELBE2":
                    if (vo.ReferencedRelatedObject2 == null)
                    {
                        vo.ReferencedRelatedObject2 = new UnknownVO();
                    }

                    vo.ReferencedRelatedObject2.Id = (Guid)value;
                    break;
                case "ID_0002_RELBE2":
                    vo.ReferencedRelatedObject2 = getValueObject((int)value, vo.ReferencedRelatedObject2 == null ? Guid.Empty : vo.ReferencedRelatedObject2.Id);
                    break;
                case "ID_0110_GEOUNIT":
                    vo.District = new GeoUnitVO((Guid)value);
                    break;
                case "ID_1001_SPECIALIZATION":
                    vo.Specialization = new SpecializationVO((Guid)value);
                    break;
                case "ID_0201_SCHEDULEDAY":
                    // The schedule day is built from the value's string form rather than cast to
                    // Guid like the other keys.
                    vo.ScheduleDay = new ScheduleDayVO(value.ToString());
                    break;
                case "ID_0200_PLAN_ACTIVITY":
                    vo.PlanNextActivity = new ActivityVO((Guid)value);
                    break;
                case "PLANNOTE_0200":
                    vo.PlanNote = value.ToString();
                    break;
                case "ACTNOTE_0200":
                    vo.Notes = value.ToString();
                    break;
                case "DATEFROM_0200":
                    // A database NULL is read as DateTime.MinValue; DATETO, TIMESTART, TIMEEND and
                    // DATECLOSED below use the same rule.
                    vo.DateFrom = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "DATETO_0200":
                    vo.DateTo = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "TIMESTART_0200":
                    vo.TimeStart = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "TIMEEND_0200":
                    vo.TimeEnd = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "TIMERANGE_0200":
                    // The stored time-range and report-status keys are decoded by shared helpers
                    // on ActivityDO. PrepareSaveParameters uses the matching ActivityDO helpers to
                    // encode them again.
                    vo.TimeRange = ActivityDO.mapTimeRangeKey(value.ToString());
                    break;
                case "COMPLETED_0200":
                    // Integer flags read as true for any nonzero value, so 2 gives true. Saving
                    // writes them back as 1 or 0.
                    vo.Completed = (int)value != 0;
                    break;
                case "CLOSED_0200":
                    vo.Closed = (int)value != 0;
                    break;
                case "DATECLOSED_0200":
                    vo.DateClosed = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "ACTREPSTATUS_0200":
                    vo.ReportStatus = ActivityDO.mapReportStatusKey(value.ToString());
                    break;
                case "ADDUSER_0200":
                    // Only the login name is known from the row, so the user object carries just
                    // that.
                    vo.ValueCreatedUser = new UserVO() { LoginName = value.ToString() };
                    break;
                case "ADDDATE_0200":
                    vo.ValueCreatedDate = DateTime.Parse(value.ToString());
                    break;
                case "CHANGEUSER_0200":
                    vo.ValueChangedUser = new UserVO() { LoginName = value.ToString() };
                    break;
                case "CHANGEDATE_0200":
                    vo.ValueChangedDate = DateTime.Parse(value.ToString());
                    break;
                case "FLAG_0200":
                    vo.ValueFlag = value.ToString();
                    break;
                case "ORIGIN_0200":
                    // Origin is stored as a single character and converted to its enum form by
                    // BaseVO.
                    vo.ValueOrigin = BaseVO.convertCharToOrigin(value.ToString());
                    break;
                case "VALIDFROM_1200":
                    vo.ValidFrom = DateTime.Parse(value.ToString());
                    break;
                case "VALIDTO_1200":
                    vo.ValidTo = DateTime.Parse(value.ToString());
                    break;

            }
        }

        /// <summary>
        /// Owner, ValueCreatedUser and ValueChangedUser must be non-null, because their members are
        /// read directly rather than through getParameterValue. The method has one side effect on
        /// values: an unset change date is replaced by the current time.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ActivityHistoryVO values)
        {
            // @ID_1200 is InputOutput so the procedure can hand the record's id back through the
            // same parameter. Each referenced object is sent as two parameters, its id from
            // getParameterValue and its type number from getBeTypeId, matching the column pairs
            // read in PopulateColumn. The schedule day parameter is always sent as null.
            List<SqlParameter> parameters = new List<SqlParameter>
                                            {
                                                SqlHelper.createSqlParameter("@ID_1200", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                                                SqlHelper.createSqlParameter("@ID_0200", SqlDbType.UniqueIdentifier, values.ActivityId),
                                                SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, values.Owner.Id),
                                                SqlHelper.createSqlParameter("@ID_0001_REFBE",SqlDbType.UniqueIdentifier, getParameterValue(values.ReferencedObject)),
                                                SqlHelper.createSqlParameter("@ID_0002_REFBE", SqlDbType.Int, getBeTypeId(values.ReferencedObject)),
                                                SqlHelper.createSqlParameter("@ID_0001_RELBE1",SqlDbType.UniqueIdentifier, getParameterValue(values.ReferencedRelatedObject1)),
                                                SqlHelper.createSqlParameter("@ID_0002_RELBE1", SqlDbType.Int, getBeTypeId(values.ReferencedRelatedObject1)),
                                                SqlHelper.createSqlParameter("@ID_0001_RELBE2",SqlDbType.UniqueIdentifier, getParameterValue(values.ReferencedRelatedObject2)),
                                                SqlHelper.createSqlParameter("@ID_0002_RELBE2", SqlDbType.Int, getBeTypeId(values.ReferencedRelatedObject2)),
                                                SqlHelper.createSqlParameter("@ID_0023_ACTTYPE",SqlDbType.UniqueIdentifier,getParameterValue(values.Type)),
                                                SqlHelper.createSqlParameter("@ID_1001_SPECIALIZATION",SqlDbType.UniqueIdentifier,getParameterValue(values.Specialization)),
                                                SqlHelper.createSqlParameter("@ID_0110_GEOUNIT",SqlDbType.UniqueIdentifier, getParameterValue(values.District)),
                                                SqlHelper.createSqlParameter("@ID_0201_SCHEDULEDAY",SqlDbType.UniqueIdentifier,null),
                                                SqlHelper.createSqlParameter("@DATEFROM_0200", SqlDbType.DateTime, getParameterValue(values.DateFrom)),
                                                SqlHelper.createSqlParameter("@DATETO_0200", SqlDbType.DateTime, getParameterValue(values.DateTo)),
                                                SqlHelper.createSqlParameter("@TIMESTART_0200", SqlDbType.DateTime, getParameterValue(values.TimeStart)),
                                                SqlHelper.createSqlParameter("@TIMEEND_0200", SqlDbType.DateTime, getParameterValue(values.TimeEnd)),
                                                SqlHelper.createSqlParameter("@TIMERANGE_0200",SqlDbType.Char, 1, ActivityDO.mapTimeRangeTypeEnum(values.TimeRange)),                                              
                                                SqlHelper.createSqlParameter("@ACTNOTE_0200", SqlDbType.NVarChar, 2000, getParameterValue(values.Notes)),
                                                SqlHelper.createSqlParameter("@PLANNOTE_0200", SqlDbType.NVarChar, 500, getParameterValue(values.PlanNote)),
                                                SqlHelper.createSqlParameter("@COMPLETED_0200", SqlDbType.Int, values.Completed ? 1 : 0),
                                                SqlHelper.createSqlParameter("@CLOSED_0200", SqlDbType.Int, values.Closed ? 1 : 0),
                                                SqlHelper.createSqlParameter("@ID_0200_PLAN_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(values.PlanNextActivity)),
                                                SqlHelper.createSqlParameter("@DATECLOSED_0200", SqlDbType.DateTime, getParameterValue(values.DateClosed)),
                                                SqlHelper.createSqlParameter("@ACTREPSTATUS_0200", SqlDbType.VarChar, 20, ActivityDO.mapReportStatusEnum(values.ReportStatus))
                                            };

            // An empty login name is sent as null instead of an empty string. LoginName itself
            // must not be null, or the Equals call throws.
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0200", SqlDbType.NVarChar, 50, values.ValueCreatedUser.LoginName.Equals("") ? null : values.ValueCreatedUser.LoginName));
            // Unlike the nullable dates, the creation date goes in as is, without
            // getParameterValue.
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0200", SqlDbType.DateTime, values.ValueCreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0200", SqlDbType.NVarChar, 50, values.ValueChangedUser.LoginName.Equals("") ? null : values.ValueChangedUser.LoginName));
            // A change date still at DateTime.MinValue is set to the local current time on values
            // itself before its parameter is built. As a result, the caller's object also carries
            // the stamped time after the call.
            if (values.ValueChangedDate == DateTime.MinValue)
            {
                values.ValueChangedDate = DateTime.Now;
            }
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0200", SqlDbType.DateTime, values.ValueChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0200", SqlDbType.Char, 1, values.ValueFlag));
            // The origin is written back as the single character that ORIGIN_0200 is read from.
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0200", SqlDbType.Char, 1, values.convertOriginToChar()));
            parameters.Add(SqlHelper.createSqlParameter("@VALIDFROM_1200", SqlDbType.DateTime, getParameterValue(values.ValidFrom)));
            parameters.Add(SqlHelper.createSqlParameter("@VALIDTO_1200", SqlDbType.DateTime, getParameterValue(values.ValidTo)));

            return parameters;
        }
    }
}
