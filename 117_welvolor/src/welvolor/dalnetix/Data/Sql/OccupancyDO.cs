/*
 * Maps rows of the OCCUPANCY table to OccupancyVO objects and builds their save parameters, on top
 * of the generic base data-object class. Only the ID and the name are read and written.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class OccupancyDO : BaseDOgeneric<OccupancyDO, OccupancyVO>
    {
        protected override int TableNo
        {
            get { return 35; }
        }

        protected override string TableName
        {
            get { return "OCCUPANCY"; }
        }

        public override void PopulateColumn(OccupancyVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0035": vo.Id = (Guid)value; break;
                // value.ToString() gives an empty string for DBNull, so a missing name does not
                // throw.
                case "NAME_0035": vo.Name = value.ToString(); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(OccupancyVO values)
        {
            // The ID is InputOutput so a value written by the procedure can be read back. The name
            // is limited to 512 characters.
            List<SqlParameter> parameterList = new List<SqlParameter>
                                               {
                                                   SqlHelper.createSqlParameter("@ID_0035", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                                                   SqlHelper.createSqlParameter("@NAME_0035", SqlDbType.NVarChar, 512, values.Name),
                                               };

            return parameterList;
        }
    }
}
