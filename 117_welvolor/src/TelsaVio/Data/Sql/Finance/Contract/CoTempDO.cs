/*
 * Maps contract template records between the database and CoTempVO objects through stored
 * procedures. Every query passes returned rows to populateVO, which copies recognized non-null
 * columns, including the template's raw bytes. The single-record lookups fill the caller's object
 * from the first row and report whether one was found, while the list methods create a new object
 * per row. The two list methods differ in whether base fields are copied, and so in whether
 * results are marked loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Data.Sql.Finance.Contract
{
	public class CoTempDO : BaseDO
	{
		private static CoTempDO _instance = null;

		public static CoTempDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CoTempDO();
				}

				return _instance;
			}
		}

		#region Constructors

		public CoTempDO()
		{
		}		        
		#endregion

		#region populateVO methods

		public void populateVO(CoTempVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}
		public void populateVO(CoTempVO vo, DataRow dr, bool populateBaseVO)
		{
			DataColumnCollection colls = dr.Table.Columns;
			foreach (DataColumn dc in colls)
			{
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
					{
						populateBaseValueObject(vo, dc, dr);
					}
					switch (dc.ColumnName)
					{
						case "ID_3107":	
							vo.Id = (Guid)dr[dc];
							break;
						case "TEMPLATE_3107":	
							// The cast keeps a reference to the byte array held in the row.
							vo.Template = (byte[])dr[dc];
							break;
						case "NAME_3107":	
							vo.Name = dr[dc].ToString();
							break;
						case "SORDER_3107":						   
							// A direct cast requires a 32-bit integer column; any other numeric
							// type throws InvalidCastException.
							vo.Sorder = (Int32)dr[dc];
							break;
						case "ID_0023_COTYPE":	
							vo.Type = new CoTypeVO((Guid)dr[dc]);
							break;
						case "ID_5040_MANUFACTURER":
							vo.Manufacturer = new welvolor.dalnetix.Core.Values.ManufacturerVO((Guid)dr[dc]);
							break;
					}
				}
			}
			vo.IsLoaded = populateBaseVO;
		}

		#endregion

		public bool find(CoTempVO vo)
		{
			SqlParameter []	parameters = new SqlParameter[1];
			parameters[0] = SqlHelper.createSqlParameter("@ID_3107",	SqlDbType.UniqueIdentifier, vo.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3107_COTEMP_find", parameters,	CommandType.StoredProcedure);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			populateVO(vo, ds.Tables[0].Rows[0], true);
			return true;
		}

		/// <summary>
		/// Looks up by contract type rather than by template key; if several rows come back only
		/// the first is used.
		/// </summary>
		public bool findByCoType(CoTempVO pVO, Guid pCoTypeId)
		{
			SqlParameter []	parameters = new SqlParameter[1];
			parameters[0] = SqlHelper.createSqlParameter("@ID_0023_COTYPE",	SqlDbType.UniqueIdentifier, pCoTypeId);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3107_COTEMP_find_type", parameters,	CommandType.StoredProcedure);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			populateVO(pVO, ds.Tables[0].Rows[0], true);
			return true;
		}

		/// <summary>
		/// Filtert die Vertragsvorlagen nach den entsprechenden Roles des Users, Vertragstyp, Vertragzustand und einen OEM
		/// </summary>
		/// <param name="Roles">Projektrolle</param>
		/// <param name="CoState">Vertragszustand</param>
		/// <param name="CoType">Vertragstyp</param>
		/// <param name="man">OEM, wenn null dann werden alle Vertragsvorlagen gefiltert</param>
		public List<CoTempVO> GetTemplatesForUserRightsAndState(List<RoleVO> Roles, CoStateTypeVO CoState,
			CoTypeVO CoType, ManufacturerVO man)
		{
			var ret = new List<CoTempVO>();
			var parameters = new SqlParameter[4];
			// The whole role set travels as one NVarChar value built by buildIdList; Roles must
			// not be null because ToArray is called on it.
			parameters[0] = SqlHelper.createSqlParameter("@ROLE_LIST", SqlDbType.NVarChar, buildIdList(Roles.ToArray()));
			parameters[1] = SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, CoState.Id);
			parameters[2] = SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, CoType.Id );
			// The state and type arguments are dereferenced directly and must not be null, whereas
			// the manufacturer is passed through getParameterValue.
			parameters[3] = SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, getParameterValue(man));

			var ds = SqlHelper.ExecuteDataset("proc_T3107_COTEMP_list_for_UserRights_and_State", parameters,
				CommandType.StoredProcedure);
			// No result table or no rows yields an empty list, never null.
			if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				return ret;
			}
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var vo = new CoTempVO();
				populateVO(vo, dr, true);
				ret.Add(vo);
			}

			return ret;
		}

		public List<CoTempVO> ListTemplatesForCOTypes(List<Guid> pTypes) {
			var ret = new List<CoTempVO>();
			var parameters = new List<SqlParameter>();
			// Uses buildIdListSQL rather than buildIdList to turn the type keys into a single
			// NVarChar value.
			parameters.Add(SqlHelper.createSqlParameter("@LIST_ID_0023_COTYPES", SqlDbType.NVarChar, buildIdListSQL(pTypes)));
			var dsReturn = SqlHelper.ExecuteDataset("proc_T3107_COTEMP_list_for_COTypes", parameters.ToArray(), CommandType.StoredProcedure);
			// An empty first table needs no check here; the loop below simply runs zero times.
			if (dsReturn == null || dsReturn.Tables.Count == 0)
			{
				return ret;
			}
			foreach(DataRow dr in dsReturn.Tables[0].Rows) {
				var objVO = new CoTempVO();
				// The two-argument overload skips base fields, so each result has IsLoaded false,
				// unlike GetTemplatesForUserRightsAndState.
				populateVO(objVO, dr);
				ret.Add(objVO);
			}
			return ret;
		}
	}
}
