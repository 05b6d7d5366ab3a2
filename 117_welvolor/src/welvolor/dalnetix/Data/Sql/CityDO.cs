/*
 * Maps the CITY table to CityVO objects. The generic base class is given the table name and
 * number. PopulateColumn fills a VO one column at a time, and PrepareSaveParameters builds the
 * save parameters. ListForGeoUnit loads every city in one geo unit, and FindByIdNo loads a single
 * city by its IDNO1 value, both through stored procedures.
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
    public class CityDO : BaseDOgeneric<CityDO, CityVO>
    {
        protected override int TableNo => 116;

        protected override string TableName => "CITY";

        /// <summary>
        /// Name and IDNO1 are stored with ToString, while the geo unit is wrapped in a VO holding
        /// only its Guid. Unknown columns are skipped.
        /// </summary>
        public override void PopulateColumn(CityVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0116":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0116":
                    vo.Name = value.ToString();
                    break;
                case "ID_0110_GEOUNIT":
                    vo.Geounit = new GeoUnitVO((Guid)value);
                    break;
                case "IDNO1_0116":
                    vo.Idno1 = value.ToString();
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CityVO values)
        {
            // The id is InputOutput so the procedure can return a value through it. The name is
            // limited to 500 characters and IDNO1 to 20.
            return new List<SqlParameter> {
                createSqlParameter("@ID_0116", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                createSqlParameter("@NAME_0116", SqlDbType.NVarChar, 500, values.Name),
                createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(values.Geounit)),
                createSqlParameter("@IDNO1_0116", SqlDbType.NVarChar, 20, values.Idno1),
                };
        }

        /// <summary>
        /// Builds one VO per row of the first result table. A geo unit with no cities gives an
        /// empty list.
        /// </summary>
        public List<CityVO> ListForGeoUnit(Guid geoUnitId)
        {
            List<CityVO> ret = new List<CityVO>();
            List<SqlParameter> pars = new List<SqlParameter>();
            pars.Add(createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(geoUnitId)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0116_CITY_list_for_geoUnit", pars, CommandType.StoredProcedure);
            foreach(DataRow row in ds.Tables[0].Rows)
            {
                CityVO vo = new CityVO();
                PopulateVO(vo, row, true);
                ret.Add(vo);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the procedure gives back no table or no rows. If several cities share
        /// the IDNO1 value, only the first row is used.
        /// </summary>
        public CityVO FindByIdNo(string pIdNo1)
        {
            List<SqlParameter> pars = new List<SqlParameter>();
            // The 20-character limit matches the length used when IDNO1 is saved.
            pars.Add(createSqlParameter("@IDNO1_0116", SqlDbType.NVarChar, 20, getParameterValue(pIdNo1)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0116_CITY_find_by_IdNo", pars, CommandType.StoredProcedure);
            if(ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            CityVO vo = new CityVO();
            PopulateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }
    }
}
