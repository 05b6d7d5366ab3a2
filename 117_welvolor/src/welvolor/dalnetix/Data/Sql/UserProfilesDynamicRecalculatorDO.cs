/*
 * Calls two stored procedures keyed on a user and hands back the first table of each result, or
 * null when no dataset or table comes back. The only instance is created eagerly and exposed
 * through Instance, because the constructor is private.
 */
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;


namespace welvolor.dalnetix.Data.Sql
{
    public class UserProfilesDynamicRecalculatorDO : BaseDO
    {
        private static readonly UserProfilesDynamicRecalculatorDO _instance = new UserProfilesDynamicRecalculatorDO();

        private UserProfilesDynamicRecalculatorDO() { }

        public static UserProfilesDynamicRecalculatorDO Instance
        {
            get
            {
                return _instance;
            }
        }
        
        public DataTable Recalculate(UserVO pUser)
        {
            // The user goes through getParameterValue, so pUser is not dereferenced here.
            SqlParameter _user = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));
            DataSet retVal = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_getChanged_DynamicValues", new SqlParameter[] { _user }, CommandType.StoredProcedure, 5 * 60);
            if (retVal == null || retVal.Tables.Count == 0) { return null; }
            return retVal.Tables[0];
        }
        
        public DataTable RecalculateAll(UserVO pUser)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            // A null item list is sent, and pUser.Id is read directly, so pUser must not be null
            // here.
            parms.Add(SqlHelper.createSqlParameter("@ID_0141_UPITEM_LIST", SqlDbType.UniqueIdentifier, null));
            parms.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id));

            // Passes 60 * 60 = 3600 as the last argument, twelve times the 300 used by
            // Recalculate.
            DataSet retVal = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_refresh_DynamicValues", parms, CommandType.StoredProcedure, 60 * 60);
            if (retVal == null || retVal.Tables.Count == 0) { return null; }
            return retVal.Tables[0];
        }
    }
}
