/*
 * Reads and writes the links between search configs and users on top of the generic base data
 * object, which gets its table name and number from the two overrides. PopulateColumn maps one
 * column at a time, and PrepareSaveParameters builds the save parameters. findByConfig lists every
 * user link of one config through its own stored procedure.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.SearchConfig;

#endregion

namespace welvolor.dalnetix.Data.Sql.SearchConfig {
	public class SearchConfigUserDO : BaseDOgeneric<SearchConfigUserDO, SearchConfigUserVO> {
		protected override string TableName => "USERSEARCHCONFIG";
		protected override int TableNo => 122;
		
		/// <summary>
		/// Unknown column names are ignored. Config and User become VOs that carry only their ids.
		/// </summary>
		public override void PopulateColumn(SearchConfigUserVO vo, string columnName, object value) {
			switch (columnName) {
				case "ID_0122": //Primary Key
					vo.Id = (Guid) value;
					break;
				case "ID_0120_SEARCHCONFIG": //UK Config - User
					vo.Config = new SearchConfigVO((Guid) value);
					break;
				case "ID_0090_USER": //UK Config - User
					vo.User = new UserVO((Guid) value);
					break;
			}
		}
        
		protected override List<SqlParameter> PrepareSaveParameters(SearchConfigUserVO values) {
			return new List<SqlParameter>() {
				SqlHelper.createSqlParameter("@ID_0122", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, values.Config.Id),
				SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, values.User.Id)
			};
		}

		/// <summary>
		/// Maps each row with base fields through PopulateVO. Returns an empty list, not null, when
		/// nothing matches.
		/// </summary>
		public List<SearchConfigUserVO> findByConfig(SearchConfigVO pVO) {
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, pVO.Id));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0122_USERSEARCHCONFIG_find_by_config", paramList.ToArray(),
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<SearchConfigUserVO> userscList = new List<SearchConfigUserVO>();
			if (ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0) {
				foreach (DataRow dr in ds.Tables[0].Rows) {
					SearchConfigUserVO UserVO = new SearchConfigUserVO();
					PopulateVO(UserVO, dr, true);
					userscList.Add(UserVO);
				}
			}
			return userscList;
		}
	}
}
