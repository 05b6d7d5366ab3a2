/*
 * Maps USEROCCUPANCY rows, linking a user to an OccupancyVO for a ValidFrom to ValidTo period, to
 * UserOccupancyVO and back. ListForOccupancy takes a raw occupancy Guid, runs a stored procedure
 * and builds one VO per returned row through the inherited PopulateVO. In each result VO, User and
 * Occupancy hold only ids, because PopulateColumn creates them from the Guid alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class UserOccupancyDO : BaseDOgeneric<UserOccupancyDO, UserOccupancyVO>
    {
        protected override int TableNo
        {
            get { return 36; }
        }

        protected override string TableName
        {
            get { return "USEROCCUPANCY"; }
        }

        public override void PopulateColumn(UserOccupancyVO vo, string columnName, object value)
        {
            // Direct casts mean each mapped column must hold a non-null value of the cast type, or
            // InvalidCastException follows. Unknown columns are skipped.
            switch (columnName)
            { 
                case "ID_0036":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0035_OCCUPANCY":
                    vo.Occupancy = new OccupancyVO((Guid)value);
                    break;
                case "ID_0090_USER":
                    vo.User = new TelsaVio.Core.Values.UserVO((Guid)value);
                    break;
                case "VALIDFROM_0036":
                    vo.ValidFrom = (DateTime)(value);
                    break;
                case "VALIDTO_0036":
                    vo.ValidTo = (DateTime)(value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(UserOccupancyVO values)
        {
            // All five parameters are InputOutput, as in TypeAssignmentDO, so the save procedure
            // can write back into any of them, including the id.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0036", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0035_OCCUPANCY", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(values.Occupancy)),
                SqlHelper.createSqlParameter("@ID_0090_USER", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                SqlHelper.createSqlParameter("@VALIDFROM_0036", ParameterDirection.InputOutput, SqlDbType.DateTime, getParameterValue(values.ValidFrom)),
                SqlHelper.createSqlParameter("@VALIDTO_0036", ParameterDirection.InputOutput, SqlDbType.DateTime, getParameterValue(values.ValidTo))
            };
        }

        public List<UserOccupancyVO> ListForOccupancy(Guid occupancyId)
        {
            var result = new List<UserOccupancyVO>();
            var paramList = new List<SqlParameter>();
            // The raw Guid is passed through getParameterValue, the same helper this class uses
            // for VO references and dates.
            paramList.Add(SqlHelper.createSqlParameter("@ID_0035_OCCUPANCY", SqlDbType.UniqueIdentifier, getParameterValue(occupancyId)));

            var _result = SqlHelper.ExecuteDataset("proc_T0036_USEROCCUPANCY_ListForOccupancy", paramList, CommandType.StoredProcedure);

            // Tables[0] must be present. When it has no rows, the result is an empty list;
            // otherwise the row order is kept.
            foreach (DataRow dr in _result.Tables[0].Rows)
            {
                UserOccupancyVO vo = new UserOccupancyVO();
                PopulateVO(vo, dr, true);
                result.Add(vo);
            }

            return result;
        }
    }
}
