/*
 * Loads a user's system messages as key/value pairs. findForUser runs a stored procedure keyed by
 * the user's id, then maps each row of the first result table through PopulateVO into a new value
 * object, keeping row order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    public static class HPSystemMessageDO
    {
        /// <summary>
        /// Copies only the KEY and VALUE columns, as strings. Any other column, and any DBNull
        /// value, is skipped, so an absent value leaves that property as the new object holds it.
        /// </summary>
        private static void PopulateVO(HPSystemMessageVO vo, DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "KEY":
                            vo.Key=dr[dc].ToString();
                            break;
                        case "VALUE":
                            vo.Value=dr[dc].ToString(); 
                            break;
                    }
                }
            }

            // Set unconditionally, even when the row carried neither column.
            vo.IsLoaded = true;
            
        } /* end of method populateVO */

        public static List<HPSystemMessageVO> findForUser(UserVO voU)
        {
            List<HPSystemMessageVO> retList = new List<HPSystemMessageVO>();

            SqlParameter[] sqlParams = new SqlParameter[1];

            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, voU.Id);

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0090_find_system_message_for_user", sqlParams, CommandType.StoredProcedure, SqlHelper.CommandTimeout);

            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                HPSystemMessageVO vo = new HPSystemMessageVO();
                PopulateVO(vo, dr);
                retList.Add(vo);
            }

            return retList;
        }
    }
}
