/*
 * Starts stored procedures that recompute dynamic field values and returns their first result
 * table. The class is a single eagerly created instance with a private constructor. Either call
 * returns null when the procedure yields no tables.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace welvolor.dalnetix.Data.Sql
{
	public class DynProfilesRecalculatorDO: BaseDO
	{
        private static readonly DynProfilesRecalculatorDO _instance = new DynProfilesRecalculatorDO();

        private DynProfilesRecalculatorDO() { }
        public static DynProfilesRecalculatorDO Instance {
            get {
                return _instance;
            }
        }

        /// <summary>
        /// The user is passed through getParameterValue instead of being read directly.
        /// </summary>
        public DataTable Recalculate(UserVO pUser) {
			SqlParameter sqlParam = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_getChanged_DynamicValues", new SqlParameter[] { sqlParam });
			if (ds == null || ds.Tables.Count == 0) {
				return null;
			}
			else {
				return ds.Tables[0];
			}
		}

		public DataTable RecalculateAll(
				UserVO pUser,
				List<Guid> profiles,
				bool forceRefresh
				) {
			List<SqlParameter> sqlParams = new List<SqlParameter>();
			// Profile ids are sent as one semicolon-joined string. For example, two ids become
			// "id1;id2", and an empty list becomes an empty string.
			sqlParams.Add(SqlHelper.createSqlParameter("@ID_0061_DFITEM_LIST", SqlDbType.NVarChar, string.Join(";", profiles.Select(x => x.ToString()))));
			// When there is no user, the user parameter is left out entirely rather than sent as
			// null.
			if (pUser != null) {
				sqlParams.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id));
			}
			sqlParams.Add(SqlHelper.createSqlParameter("@FORCE_REFRESH", SqlDbType.Bit, forceRefresh));

			// The final argument 3600 is passed on to ExecuteDataset for this potentially long
			// refresh.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_refresh_DynamicValues", sqlParams, CommandType.StoredProcedure, 3600);
			if (ds == null || ds.Tables.Count == 0) {
				return null;
			}
			else {
				return ds.Tables[0];
			}
		}
	}
}
