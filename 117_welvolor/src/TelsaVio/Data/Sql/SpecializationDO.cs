/*
 * Loads every specialization row from proc_T1001_SPECIALIZATION_list into SpecializationVO objects
 * via populateVO, and saves a single object through proc_T1001_SPECIALIZATION_save.
 */
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
	public class SpecializationDO : BaseDO
	{
		#region Private members
		private static SpecializationDO _instance = null;

		#endregion

		#region Public members
		public static SpecializationDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SpecializationDO();
				return _instance;
			}
		}


		public SpecializationDO()
		{
		}

		public void populateVO(SpecializationVO vo, DataRow dr)
		{
			foreach (DataColumn dc in dr.Table.Columns)
			{
				// DBNull values are skipped, so a null column leaves the object's default in place
				// instead of failing the Guid cast or int.Parse.
				if (dr[dc] != System.DBNull.Value)
				{
					switch (dc.ColumnName)
					{
						case "ID_1001":
							vo.Id = (System.Guid)dr[dc];
							break;
						case "NAME_1001":
							vo.SpecializationName = dr[dc].ToString();
							break;
						case "KEY_1001":
							vo.Key = dr[dc].ToString();
							break;
						case "IDNO1_1001":
							vo.IdNo1 = dr[dc].ToString();
							break;
						case "IDNO2_1001":
							vo.IdNo2 = dr[dc].ToString();
							break;
						case "IDNO3_1001":
							vo.IdNo3 = dr[dc].ToString();
							break;
						case "SORDER_1001":
							// The value passes through its string form, and int.Parse throws for
							// text that is not a whole number in the current culture's format.
							vo.SortOrder = int.Parse(dr[dc].ToString());
							break;
					}
				}
			}
		}

		public List<SpecializationVO> getList()
		{
			List<SpecializationVO> list = new List<SpecializationVO>();
			// Called with no parameters; an empty result gives an empty list, and the row order is
			// the procedure's.
			DataSet _DataSet = SqlHelper.ExecuteDataset("proc_T1001_SPECIALIZATION_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			foreach (DataRow dr in _DataSet.Tables[0].Rows)
			{
				SpecializationVO vo = new SpecializationVO();
				populateVO(vo, dr);
				list.Add(vo);
			}
			return list;
		}

		/// <summary>
		/// Sends every field, Id included, but reads no parameter back, so vo is unchanged by the
		/// call; changeUser must not be null.
		/// </summary>
		public void Save(SpecializationVO vo, UserVO changeUser)
		{
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_1001", SqlDbType.UniqueIdentifier, vo.Id));
			paramList.Add(SqlHelper.createSqlParameter("@NAME_1001", SqlDbType.NVarChar, 250, vo.SpecializationName));
			paramList.Add(SqlHelper.createSqlParameter("@KEY_1001", SqlDbType.NVarChar, 20, vo.Key));
			paramList.Add(SqlHelper.createSqlParameter("@IDNO1_1001", SqlDbType.NVarChar, 20, vo.IdNo1));
			paramList.Add(SqlHelper.createSqlParameter("@IDNO2_1001", SqlDbType.NVarChar, 20, vo.IdNo2));
			paramList.Add(SqlHelper.createSqlParameter("@IDNO3_1001", SqlDbType.NVarChar, 20, vo.IdNo3));
			paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName));

			SqlHelper.ExecuteNonQuery("proc_T1001_SPECIALIZATION_save", paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
		}
		#endregion

	}
}
