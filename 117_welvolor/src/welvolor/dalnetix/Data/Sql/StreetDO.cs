/*
 * Maps T0115_STREET rows to StreetVO objects and back. PopulateColumn handles single columns,
 * PrepareSaveParameters builds the save parameters, and two list methods fetch streets by city or
 * by geo unit through stored procedures. The PopulateVO override runs the base mapping first. If a
 * City object then exists, CityDO fills it from the same row, so city columns in the result also
 * populate the nested object.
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
	/// <summary> 
	/// Класс за достъп до базата данни позволяващ зареждане/записване на VO клас. 
	/// Съхранява се в таблица: T0115_STREET. 
	/// </summary> 
	public class StreetDO : BaseDOgeneric<StreetDO, StreetVO>
	{
		#region Overrides of BaseDOgeneric<StreetDO, StreetVO>

		protected override int TableNo
		{
			get { return 115; }
		}

		protected override string TableName
		{
			get { return "STREET"; }
		}

		public override void PopulateColumn(StreetVO vo, string columnName, object value)
		{
			switch (columnName)
			{
				case "ID_0115":
					vo.Id = (Guid)value;
					break;
				case "NAME_0115":
					// Uses ToString rather than a cast, so any non-null column type is accepted as
					// text.
					vo.Name = value.ToString();
					break;
				case "ZIP_0115":
					vo.ZipCode = value.ToString();
					break;
				case "ID_0116_CITY":
					vo.City = new CityVO((Guid)value);
					break;
				case "IDNO1_0115":
					vo.Idno1 = value.ToString();
					break;
			}
		}

		protected override List<SqlParameter> PrepareSaveParameters(StreetVO values)
		{
			// @ID_0115 is InputOutput so the procedure can return an id through it. City is sent
			// via getParameterValue, and the text fields are declared with sizes 500, 20 and 20.
			List<SqlParameter> paramzList =
				new List<SqlParameter>() { 
				SqlHelper.createSqlParameter("@ID_0115", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id), 
				SqlHelper.createSqlParameter("@NAME_0115", SqlDbType.NVarChar, 500, values.Name) , 
				SqlHelper.createSqlParameter("@ZIP_0115", SqlDbType.NVarChar, 20, values.ZipCode) , 
				SqlHelper.createSqlParameter("@ID_0116_CITY", SqlDbType.UniqueIdentifier, getParameterValue(values.City)) , 
				SqlHelper.createSqlParameter("@IDNO1_0115", SqlDbType.NVarChar, 20, values.Idno1) , 
			};
			return paramzList;
		}

		#endregion

		/// <summary>
		/// Calls the PopulateVO override below with true, so each street also gets its City filled
		/// from the row's city columns.
		/// </summary>
		public List<StreetVO> ListForCity(Guid cityId)
		{
			List<StreetVO> vos = new List<StreetVO>();
			List<SqlParameter> paramzList = new List<SqlParameter>();
			paramzList.Add(SqlHelper.createSqlParameter("@ID_0116_CITY", SqlDbType.UniqueIdentifier, getParameterValue(cityId)));
			foreach (DataRow row in SqlHelper.ExecuteDataset("proc_T0115_STREET_list_for_city", paramzList)
													.Tables[0].Rows)
			{
				StreetVO vo = new StreetVO();
				PopulateVO(vo, row, true);
				vos.Add(vo);
			}
			return vos;
		}

		public List<StreetVO> ListStreetsForGeoUnit(Guid geoUnitId)
		{
			List<StreetVO> vos = new List<StreetVO>();
			List<SqlParameter> paramzList = new List<SqlParameter>();
			paramzList.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(geoUnitId)));
			foreach (DataRow row in SqlHelper.ExecuteDataset("proc_T0115_STREET_ListForGeoUnit", paramzList)
													.Tables[0].Rows)
			{
				StreetVO vo = new StreetVO();
				PopulateVO(vo, row, true);
				vos.Add(vo);
			}
			return vos;
		}

        public override void PopulateVO(StreetVO vo, DataRow dr, bool populateBaseVO = false)
        {
			// The base mapping runs first so that any City it sets from ID_0116_CITY exists before
			// the check. When City is still null afterwards, CityDO is not called and no city
			// columns are read.
			base.PopulateVO(vo, dr, populateBaseVO);
			if (vo.City != null) {
				CityDO.Instance.PopulateVO(vo.City, dr);
			}
        }
    }
}
