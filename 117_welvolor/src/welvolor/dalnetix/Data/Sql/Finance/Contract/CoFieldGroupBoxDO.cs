/*
 * Reads the rows that link fields to group boxes and maps each one into a CoFieldGroupBoxVO.
 * ListForCOTypes passes the contract type ids as a single NVarChar parameter, runs the list
 * procedure, and sends every row of the first result table through populateVO. populateVO matches
 * columns by name and skips DBNull values. A single lazily created instance is shared through
 * Instance.
 */
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoFieldGroupBoxDO : BaseDO
    {
        private static CoFieldGroupBoxDO _instance;

        /// <summary>
        /// The instance is created on first access and then reused by every caller.
        /// </summary>
        public static CoFieldGroupBoxDO Instance
        {
            get { 
                if (_instance == null)
                {
                    _instance = new CoFieldGroupBoxDO();
                }
                return _instance; 
            }
        }
        /// <summary>
        /// This overload never populates base value object columns, and ListForCOTypes uses it.
        /// </summary>
        public void populateVO(CoFieldGroupBoxVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(CoFieldGroupBoxVO vo, DataRow dr, Boolean populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // DBNull columns are skipped, so the property keeps the new VO's default; the
                // direct casts below would throw on DBNull.
                if (dr[col] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // This runs once for each non-null column before the name switch, so base
                        // columns are handled whatever their names.
                        populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_3116":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_3112_COGROUPBOX":
                            // The group box VO is built from the Guid alone, and no other group
                            // box columns are read here.
                            vo.GroupBox = new CoGroupboxVO((Guid)dr[col]);
                            break;
                        case "ID_3108_COFIELD":
                            vo.Field = new CoFieldVO((Guid)dr[col]);
                            break;
                        case "SORDER_3116":
                            // The unboxing cast requires an int column; any other numeric type
                            // throws InvalidCastException.
                            vo.Sorder = (int)dr[col];
                            break;
                        case "VALIDFROM_3116":
                            vo.ValidFrom = getDateTimeValue(dr[col]);
                            break;
                        case "VALIDTO_3116":
                            vo.ValidTo = getDateTimeValue(dr[col]);
                            break;
                    }
                }
            }
        }
 
        public List<CoFieldGroupBoxVO> ListForCOTypes(List<Guid> pTypes)
        {
            List<CoFieldGroupBoxVO> list = new List<CoFieldGroupBoxVO>();
            List<SqlParameter> sqlParamList = new List<SqlParameter>();
            sqlParamList.Add(SqlHelper.createSqlParameter("@LIST_ID_0023_COTYPES", SqlDbType.NVarChar, buildIdListSQL(pTypes, false)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3116_COFIELDGROUPBOX_list_for_types", sqlParamList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null or table-less result gives an empty list rather than an exception.
            if (ds == null || ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CoFieldGroupBoxVO getItem = new CoFieldGroupBoxVO();
                populateVO(getItem, dr);
                list.Add(getItem);
            }

            return list;
        }
    }
}
