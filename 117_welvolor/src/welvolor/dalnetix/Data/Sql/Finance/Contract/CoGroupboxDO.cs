/*
 * Loads group boxes through stored procedures and maps rows to CoGroupboxVO by column name.
 * listForTypes fetches the group boxes for a list of contract type ids. ListGroupboxesForCoType
 * narrows that list to one type and filters it in memory by date. Find fills a caller's VO by its
 * Id. populateVO is public, and CoGroupboxVisibilityDO uses it to read group box columns from its
 * own combined rows.
 */
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoGroupboxDO : BaseDO
    {
        private static CoGroupboxDO _instance;

        public static CoGroupboxDO Instance
        {
            get { 
                if (_instance == null)
                {
                    _instance = new CoGroupboxDO();
                }
                return _instance; 
            }
        }

        /// <summary>
        /// The type ids go to the procedure as one NVarChar string built by buildIdListSQL(pTypes,
        /// false); a null or table-less result yields an empty list.
        /// </summary>
        public List<CoGroupboxVO> listForTypes(List<Guid> pTypes)
        {
            List<CoGroupboxVO> list = new List<CoGroupboxVO>();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(SqlHelper.createSqlParameter("@LIST_ID_0023_COTYPES", SqlDbType.NVarChar, buildIdListSQL(pTypes, false)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3112_COGROUPBOX_list_for_types", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoGroupboxVO getItem = new CoGroupboxVO();
                populateVO(getItem, dr);
                list.Add(getItem);
            }

            return list;
        }

        /// <summary>
        /// The group boxes of one contract type that are valid on the given day.
        /// </summary>
        public List<CoGroupboxVO> ListGroupboxesForCoType(CoTypeVO pCoType, DateTime pDateValid)
        {
            // All group boxes of the type are fetched first. The date check runs in memory,
            // keeping those whose IsValidInclusive returns true for pDateValid.
            return listForTypes(new List<Guid> { pCoType.Id }).Where(g => g.IsValidInclusive(pDateValid)).ToList();
        }

        /// <summary>
        /// Only vo.Id is sent to the procedure. The same object is filled and returned, so the
        /// caller's instance is changed.
        /// </summary>
        public CoGroupboxVO Find(CoGroupboxVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_3112", SqlDbType.UniqueIdentifier, vo.Id)
            };
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3112_COGROUPBOX_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // When no row matches, the method returns null and leaves vo untouched.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            populateVO(vo, ds.Tables[0].Rows[0]);
            return vo;
        }

        /// <summary>
        /// Columns not named below are ignored, so rows carrying extra columns from other
        /// procedures can be passed in. DBNull values leave the properties unchanged.
        /// </summary>
        public void populateVO(CoGroupboxVO retItem, DataRow dtr)
        {
            foreach (DataColumn col in dtr.Table.Columns)
            {
                if (dtr[col] != System.DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_3112":
                            retItem.Id = (Guid)dtr[col];
                            break;
                        case "KEY_3112":
                            retItem.Key = dtr[col].ToString();
                            break;
                        case "NAME_3112":
                            retItem.Name = dtr[col].ToString();
                            break;
                    }
                }
            }
        }
    }
}
