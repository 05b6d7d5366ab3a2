/*
 * Reads and writes the links between search configs and user groups in table 123 on top of the
 * generic base data object. The overrides give that base its table name and number, a per-column
 * mapping and the save parameters. findByConfig returns every group link of one search config.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

#endregion

namespace welvolor.dalnetix.Data.Sql.SearchConfig {
	public class SearchConfigUserGroupDO : BaseDOgeneric<SearchConfigUserGroupDO, SearchConfigUserGroupVO> {
		protected override int TableNo => 123;
		protected override string TableName => "GROUPSEARCHCONFIG";
		
		/// <summary>
		/// The primary key goes into Id. The two foreign keys become GroupVO and SearchConfigVO
		/// objects that hold just the id. Other columns are ignored.
		/// </summary>
		public override void PopulateColumn(SearchConfigUserGroupVO vo, string columnName, object value) {
			switch (columnName) {
				case "ID_0123": //Primary Key
					vo.Id = (Guid) value;
					break;
				case "ID_0092_GROUP": //UK Config - group
					vo.Group = new GroupVO((Guid) value);
					break;
				case "ID_0120_SEARCHCONFIG": //UK Config - Config
					vo.Config = new SearchConfigVO((Guid) value);
					break;
			}
		}

		/// <summary>
		/// Group.Id and Config.Id are read directly, so both must be set before saving. The key
		/// parameter is InputOutput so the stored id can be read back.
		/// </summary>
		protected override List<SqlParameter> PrepareSaveParameters(SearchConfigUserGroupVO values) {
			return new List<SqlParameter>() {
				SqlHelper.createSqlParameter("@ID_0123", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("@ID_0092_GROUP", SqlDbType.UniqueIdentifier, values.Group.Id),
				SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, values.Config.Id)
			};
		}

		/// <summary>
		/// Calls the find_by_config procedure with pVO.Id and maps each row with base fields. No
		/// match gives an empty list.
		/// </summary>
		public List<SearchConfigUserGroupVO> findByConfig(SearchConfigVO pVO) {
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, pVO.Id));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0123_GROUPSEARCHCONFIG_find_by_config", paramList.ToArray(),
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<SearchConfigUserGroupVO> groupscList = new List<SearchConfigUserGroupVO>();
			if (ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0) {
				foreach (DataRow dr in ds.Tables[0].Rows) {
					SearchConfigUserGroupVO GroupVO = new SearchConfigUserGroupVO();
					PopulateVO(GroupVO, dr, true);
					groupscList.Add(GroupVO);
				}
			}
			return groupscList;
		}
	}
}
