/*
 * Reads and writes EDFieldVO rows through stored procedures. ListByKey loads the fields for a key
 * string through populateVO, and the two SyncSave overloads write one row with its audit stamps;
 * the DataRow overload first converts the row with populateVO. One lazily created instance is
 * shared through Instance, which has no setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TelsaVio.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using NHibernate.SqlCommand;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDFieldDO : BaseDO
    {
        private static EDFieldDO _instance;

        public static EDFieldDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EDFieldDO();
                }

                return _instance;
            }
        }

        public EDFieldDO()
        {
        }

        public void populateVO(EDFieldVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Unlike the other mappers, base fields are filled once from the whole row through
        /// populateBaseVO, before the column loop, not once per column.
        /// </summary>
        public void populateVO(EDFieldVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);
            }

            foreach (DataColumn col in dr.Table.Columns)
            {
                // ID_3010 is cast without a DBNull check, so a null id throws
                // InvalidCastException. For the other three columns, a null cell leaves the
                // previous value in place.
                if (col.ColumnName.Equals("ID_3010"))
                {
                    vo.Id = (Guid)dr[col];
                }
                else if (col.ColumnName.Equals("ID_0023_KEY"))
                {
                    if (!dr[col].Equals(DBNull.Value))
                    {
                        vo.Type = new EDFieldTypeVO((Guid) dr[col]);
                    }
                }
                else if (col.ColumnName.Equals("VALUE_3010"))
                {
                    if(!dr[col].Equals(DBNull.Value))
                        vo.Value = dr[col].ToString();
                }
                else if (col.ColumnName.Equals("ORDER_3010"))
                {
                    if (!dr[col].Equals(DBNull.Value))
                        vo.Order = (Int32) dr[col];
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// A null Type is sent as NULL instead of throwing. The ExecuteNonQuery result is not used,
        /// and the method returns true once the call returns.
        /// </summary>
        public bool SyncSave(EDFieldVO pVO)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[9];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_3010", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0023_KEY", SqlDbType.UniqueIdentifier, pVO.Type==null? null:pVO.Type.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@VALUE_3010", SqlDbType.NVarChar, 200, pVO.Value);
            parameters[index++] = SqlHelper.createSqlParameter("@ORDER_3010", SqlDbType.Int, pVO.Order);
            parameters[index++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            parameters[index++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            parameters[index++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            int result = SqlHelper.ExecuteNonQuery("proc_T3010_EDFIELD_save_sync", parameters);

            // parameters[0] is @ID_3010 because index starts at zero; since it is InputOutput, the
            // object takes back whatever id the procedure leaves there. Reordering the parameters
            // would break this cast.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        public bool SyncSave(DataRow pData)
        {
            try
            {
                EDFieldVO vo = new EDFieldVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[]{pData});
                throw;
            }
        }

        /// <summary>
        /// There is no empty-result check: no rows simply gives an empty list, never null. The key
        /// is sent as NVarChar(50).
        /// </summary>
        public List<EDFieldVO> ListByKey(string pKey)
        {
            List<EDFieldVO> list = new List<EDFieldVO>();
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 50, pKey);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3010_EDFIELD_list_by_key", parameters);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EDFieldVO vo = new EDFieldVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
