/*
 * Reads the budget profile values of one institution through a stored procedure and turns each
 * result row into a BudgetProfileVO. GetInstitutionBudgetProfileValues runs the query and passes
 * each row of the first result table to populateVO. populateVO copies the non-null columns it
 * knows by name. Callers reach both methods through the lazily created shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using Dalnetix.Core.Values.Consulting;

namespace Dalnetix.Data.Sql.Consulting
{
    public class BudgetProfileDO : BaseDO
    {
        #region SINGLETON

        /// <summary>
        /// Created on the first read of Instance and then shared by every caller of Instance.
        /// </summary>
        private static BudgetProfileDO _instance;

        // use this property to call any instance property/method
        public static BudgetProfileDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BudgetProfileDO();
                }

                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Copies each non-null column of the row into the VO by column name. DBNull columns and
        /// columns with other names are skipped, so those properties keep whatever the VO already
        /// held.
        /// </summary>
        public void populateVO(BudgetProfileVO vo, DataRow dr)
        {
            foreach (DataColumn column in dr.Table.Columns)
                if (dr[column] != System.DBNull.Value)
                {
                    switch (column.ColumnName)
                    {
                        case "OWNER_TYPE":
                            vo.OwnerType = (string)(dr[column]);
                            break;
                        case "OWNER_ID":
                            vo.OwnerId = (Guid)(dr[column]);
                            break;
                        case "GROUP_HIERARCHY":
                            vo.GroupsHierarchy = (string)(dr[column]);
                            break;
                        case "KEY_0061":
                            vo.ItemKey = (string)(dr[column]);
                            break;
                        // The value arrives as a string. ItemValue is set to 0 first, so text that
                        // does not parse leaves it at 0: "42" gives 42, while "4.5" or "abc" gives
                        // 0.
                        case "VALUE_0064":
                            vo.ItemValue = 0;
                            int value;
                            if(int.TryParse((string)(dr[column]), out value))
                                vo.ItemValue = value;
                            break;
                    }
                };
        }

        public List<BudgetProfileVO> GetInstitutionBudgetProfileValues(Guid institutionId)
        {
            List<BudgetProfileVO> profiles = new List<BudgetProfileVO>();
            try
            {
                SqlParameter[] parameters = new SqlParameter[]
                {
                    SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", ParameterDirection.Input, SqlDbType.UniqueIdentifier, institutionId)  
                };
                // Only the first result table is read. If the data set has no table at all, the
                // empty list is returned.
                DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0064_DFVALUE_Get_Budget", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                if (dataSet.Tables.Count < 1)
                    return profiles;

                foreach (DataRow entry in dataSet.Tables[0].Rows)
                {
                    var profile = new BudgetProfileVO();
                    populateVO(profile, entry);
                    profiles.Add(profile);
                }

                return profiles;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
