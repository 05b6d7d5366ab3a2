/*
 * Loads and saves position records through stored procedures, mapping DataRow columns onto
 * PositionVO in populateVO and building a typed list in List.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core;
using Serilog;





namespace TelsaVio.Data.Sql
{
	public class PositionDO : BaseDO
	{
		private static PositionDO _instance;
		/// <summary>
		/// Created on first access and reused afterwards; the public constructor still allows other
		/// instances.
		/// </summary>
		public static PositionDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PositionDO();
				}

				return _instance;
			}

		}

		
		#region Constructors

		public PositionDO()
        {
        }

		#endregion



		#region User Defined Methods

		public void populateVO(PositionVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// DBNull columns are skipped and unknown column names ignored; unlike in PharmacyChainDO,
		/// IsLoaded is set to true on every call, even from the two-argument overload.
		/// </summary>
		public void populateVO(PositionVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn drCol in dr.Table.Columns)
			{
				if (dr[drCol] != System.DBNull.Value)
				{
					if (populateBaseVO) populateBaseValueObject(vo, drCol, dr);

					switch (drCol.ColumnName)
					{
						case "ID_0015":
							vo.Id = (Guid)dr[drCol];
							break;
						case "NAME_0015":
							vo.PositionName = dr[drCol].ToString();
							break;
						case "KEY_0015":
							vo.Key = dr[drCol].ToString();
							break;
						case "SORDER_0015":
							// The value is turned into text and then parsed, so a value whose text
							// is not an integer throws FormatException.
							vo.SortOrder = int.Parse(dr[drCol].ToString());
							break;
					};
				}
			}

			vo.IsLoaded = true;
		}

		public List<PositionVO> List()
		{
			var results = new List<PositionVO> ();
			foreach (DataRow dr in SqlHelper.ExecuteDataset("proc_T0015_POSITION_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT).Tables[0].Rows) {
				var vo = new PositionVO ();
				this.populateVO (vo, dr, true);
				results.Add (vo);
			}

			return results;
		}

		public void Save(PositionVO vo, UserVO changeUser)
		{
			var parameters = new List<SqlParameter>();

			// The Id is input-only here, so nothing is read back into the VO after the save.
			parameters.Add(SqlHelper.createSqlParameter("@ID_0015", SqlDbType.UniqueIdentifier, vo.Id));
			parameters.Add(SqlHelper.createSqlParameter("@NAME_0015", SqlDbType.NVarChar, 250, vo.PositionName));
			parameters.Add(SqlHelper.createSqlParameter("@KEY_0015", SqlDbType.NVarChar, 20, vo.Key));
			parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName));

			SqlHelper.ExecuteNonQuery("proc_T0015_POSITION_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
		}

		#endregion
	}
}
