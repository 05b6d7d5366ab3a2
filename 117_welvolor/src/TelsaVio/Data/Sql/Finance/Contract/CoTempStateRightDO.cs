/*
 * Reads the links between contract templates and state rights into CoTempStateRightVO objects.
 * ListForTemplate runs a stored procedure keyed by the template and turns each returned row into a
 * new object through populateVO, which copies recognized non-null columns and builds referenced
 * objects from their keys alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.StateMachine;

namespace TelsaVio.Data.Sql.Finance.Contract
{
	public class CoTempStateRightDO : BaseDO
	{
		private static CoTempStateRightDO _instance = null;

		public static CoTempStateRightDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CoTempStateRightDO();
				}

				return _instance;
			}
		}

		#region Constructors

		public CoTempStateRightDO()
		{
		}		        
		#endregion

		#region populateVO methods

		public void populateVO(CoTempStateRightVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}
		public void populateVO(CoTempStateRightVO vo, DataRow dr, bool populateBaseVO)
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
						case "ID_3120":	
							vo.Id = (Guid)dr[dc];
							break;
						case "ID_3107_COTEMPLATE":	
							vo.Template = new CoTempVO((Guid)dr[dc]);
							break;
						case "ID_0027_STATERIGHT":	
							vo.StateRight = new StateRightVO((Guid)dr[dc]);
							break;
						case "VALIDFROM_3120":	
							// Validity bounds go through getDateTimeValue instead of a cast; a
							// DBNull bound never reaches here, so that property keeps its prior
							// value.
							vo.ValidFrom = getDateTimeValue(dr[dc]);
							break;
						case "VALIDTO_3120":	
							vo.ValidTo = getDateTimeValue(dr[dc]);
							break;
						case "ID_0023_COTYPE":	
							vo.ContractType = new CoTypeVO((Guid)dr[dc]);
							break;
					}
				}
			}
			vo.IsLoaded = populateBaseVO;
		}

		#endregion

		/**
		 * Filtert die verkn. Statusrechte zur übergebenen Vorlage
		 */
		public List<CoTempStateRightVO> ListForTemplate(CoTempVO pTemplate)
		{
			var ret = new List<CoTempStateRightVO>();
			var parameters = new List<SqlParameter>();
			// The template goes through getParameterValue rather than having its Id read directly.
			parameters.Add(SqlHelper.createSqlParameter("@ID_3107_COTEMP", SqlDbType.UniqueIdentifier, getParameterValue(pTemplate)));

			var ds = SqlHelper.ExecuteDataset("proc_T3120_COTEMPCOSTATERIGHT_list_for_template", parameters.ToArray(),
				CommandType.StoredProcedure);
			// A null data set, no table or no rows all return an empty list.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				return ret;
			}

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var vo = new CoTempStateRightVO();
				// The two-argument overload skips base fields, so each returned link has IsLoaded
				// set to false.
				populateVO(vo, dr);
				ret.Add(vo);
			}
			return ret;
		}
	}
}
