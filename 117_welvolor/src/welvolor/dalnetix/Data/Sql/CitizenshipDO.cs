/*
 * Maps the CITIZENSHIP table, which links a person to a geographic unit, to CitizenshipVO objects.
 * The generic base class is given the table name and number. PopulateColumn fills a VO one column
 * at a time, and PrepareSaveParameters builds the save parameters. ListForPerson loads every
 * citizenship row for one person through a stored procedure.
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
    public class CitizenshipDO : BaseDOgeneric<CitizenshipDO, CitizenshipVO>
    {
        protected override int TableNo => 119;

        protected override string TableName => "CITIZENSHIP";

        /// <summary>
        /// Sets the id, or wraps the person or geo unit Guid in a VO holding only that id. Other
        /// column names are ignored.
        /// </summary>
        public override void PopulateColumn(CitizenshipVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0119":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0010_PERSON":
                    vo.Person = new PersonVO((Guid)value);
                    break;
                case "ID_0110_GEOUNIT":
                    vo.GeoUnit = new GeoUnitVO((Guid)value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CitizenshipVO values)
        {
            // The id is sent as a plain input parameter here, not InputOutput as in CityDO, so no
            // value comes back through it.
            return new List<SqlParameter> {
                createSqlParameter("@ID_0119", SqlDbType.UniqueIdentifier,  values.Id),
                createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.Person)),
                createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(values.GeoUnit)),
                };
        }

        /// <summary>
        /// Returns one populated VO per row of the first result table. If the procedure returns no
        /// rows, the list is empty. The procedure must return at least one table.
        /// </summary>
        public List<CitizenshipVO> ListForPerson(Guid personId)
        {
            List<CitizenshipVO> ret = new List<CitizenshipVO>();
            List<SqlParameter> pars = new List<SqlParameter>();
            pars.Add(createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(personId)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0119_CITIZENSHIP_list_for_person", pars, CommandType.StoredProcedure);
            foreach(DataRow row in ds.Tables[0].Rows)
            {
                CitizenshipVO vo = new CitizenshipVO();
                PopulateVO(vo, row, true);
                ret.Add(vo);
            }
            return ret;
        }
    }
}
