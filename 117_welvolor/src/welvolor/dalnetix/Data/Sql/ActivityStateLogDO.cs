/*
 * Maps rows of the ACTIVITYSTATELOG table, each a timestamped state entry for an activity and user
 * with a position, into ActivityStateLogVO objects and back into save parameters. The position is
 * held both as separate longitude and latitude decimals and as a geometry value with an optional
 * accuracy, and both forms are saved. GetLocation runs a lookup procedure for one activity id and
 * returns the first row it gets as a log entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.Common.Utils;
using NetTopologySuite.Geometries;

namespace welvolor.dalnetix.Data.Sql
{
    public class ActivityStateLogDO : BaseDOgeneric<ActivityStateLogDO, ActivityStateLogVO>
    {
        protected override int TableNo
        {
            get { return (int)Tabel.T0209_ACTIVITYSTATELOG; }
        }
        protected override string TableName
        {
            get { return "ACTIVITYSTATELOG"; }
        }
        public override void PopulateColumn(ActivityStateLogVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0090_USER":
                    vo.User = new UserVO((Guid)value);
                    break;
                case "ID_0200_ACTIVITY":
                    vo.Activity = new ActivityVO((Guid)value);
                    break;
                case "ID_0023_STATE":
                    // Unlike ActivityStateDO, the state is kept here as a bare Guid rather than as
                    // a type object.
                    vo.State = (Guid)value;
                    break;
                case "DATE_0209":
                    vo.Date = getDateTimeValue(value);
                    break;
                case "LONGITUDE_0209":
                    vo.Longitude = (decimal)value;
                    break;
                case "LATITUDE_0209":
                    vo.Latitude = (decimal)value;
                    break;
                case "LOCATION_0209":
                    // The as casts give null instead of throwing when the value is not a Geometry
                    // or a decimal. A database NULL therefore leaves Location and Accuracy null.
                    vo.Location = value as Geometry;
                    break;
                case "ACCURACY_0209":
                    vo.Accuracy = value as decimal?;
                    break;

            }
        }

        /// <summary>
        /// Longitude and latitude are sent as plain decimals, while accuracy, which may be null,
        /// goes through getParameterValue. The geometry is wrapped by SqlHelper's separate
        /// geography parameter builder.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ActivityStateLogVO values)
        {
            return new List<SqlParameter>
                   {
                       SqlHelper.createSqlParameter("@ID_0209", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                       SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                       SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(values.Activity)),
                       SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier,getParameterValue(values.State)),
                       SqlHelper.createSqlParameter("@DATE_0209", SqlDbType.DateTime, getParameterValue(values.Date)),
                       SqlHelper.createSqlParameter("@LONGITUDE_0209", SqlDbType.Decimal, values.Longitude),
                       SqlHelper.createSqlParameter("@LATITUDE_0209", SqlDbType.Decimal, values.Latitude),
                       SqlHelper.createSqlParameter("@ACCURACY_0209", SqlDbType.Decimal, getParameterValue( values.Accuracy)),
					   SqlHelper.CreateGeographySqlParameter("@LOCATION_0209", values.Location)
                   };
        }
        public ActivityStateLogVO  GetLocation(Guid activityId)
        {
		    SqlParameter activityParameter = SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, activityId);
            DataSet result = SqlHelper.ExecuteDataset("proc_T0209_ACTIVITYSTATELOG_getActivityLocation", new SqlParameter[] {activityParameter	}, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null result, no table or an empty first table all give null. When several rows
            // come back, only the first is used.
            if (result == null || result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
                return null;

            return PopulateVO(result.Tables[0].Rows[0], true);
         }
    }
}
