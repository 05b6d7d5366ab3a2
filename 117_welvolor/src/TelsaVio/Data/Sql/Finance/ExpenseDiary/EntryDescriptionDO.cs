/*
 * Loads expense-diary entry descriptions through SQL Server stored procedures and maps each result
 * row into an EntryDescriptionVO. Callers reach the class through the lazily created Instance,
 * since the constructor is private. Both public queries read only the first result table and pass
 * each row to populateVO with base-field population on. Columns are matched by upper-cased name,
 * so their order and case in the result set do not matter.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
    public class EntryDescriptionDO : BaseDO
    {
        private static EntryDescriptionDO _instance;

        private EntryDescriptionDO()
        {

        }

        public static EntryDescriptionDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EntryDescriptionDO();
                }
                return _instance;
            }
        }

        private void populateVO(EntryDescriptionVO vo, DataRow dr)
        {
            populateVO(vo, dr,false);
        }

        private void populateVO(EntryDescriptionVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dataColumn in dr.Table.Columns)
            {
                // Null columns are skipped, so the matching property keeps the value the new
                // object started with.
                if (dr[dataColumn] != System.DBNull.Value)
                {
                    // With populateBaseVO on, every non-null column goes to
                    // populateBaseValueObject first; columns the switch does not name are
                    // otherwise ignored.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dataColumn, dr);

                    switch (dataColumn.ColumnName.ToUpper())
                    {
                        case "ID_3006":
                            vo.Id = (Guid)dr[dataColumn];
                            break;
                        case "ID_0023_ENTRYTYPE":
                            // Only the id is set here; the entry type's other fields are not
                            // loaded.
                            vo.EntryType = new EntryTypeVO((Guid)dr[dataColumn]);                            
                            break;
                        case "DESCRIPTION_3006":
                            vo.Description = dr[dataColumn].ToString();
                            break;
                        case "SORDER_3006":
                            // Parsed through its string form, so text that is not an integer makes
                            // int.Parse throw a FormatException.
                            vo.SortOrder = int.Parse(dr[dataColumn].ToString());
                            break;
                    }
                }

            }
            // IsLoaded follows the flag: true from both public queries, false through the
            // two-argument overload.
            vo.IsLoaded = populateBaseVO;
        }
        public List<EntryDescriptionVO> findForEntryType(EntryTypeVO pEntryType)
        {
            List<EntryDescriptionVO> vos = new List<EntryDescriptionVO>();
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = SqlHelper.createSqlParameter("@ID_0023_ENTRYTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pEntryType.Id));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3006_EDENTRYDESCRIPTION_find_forEntryType", parms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Only Tables[0] is read; a result with no rows gives an empty list.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EntryDescriptionVO vo = new EntryDescriptionVO();
                populateVO(vo, dr,true);
                vos.Add(vo);
            }
            return vos;
        }
        /// <summary>
        /// Επιστρέφει τις Περιγραφές εγγραφής
        /// </summary>
        /// <returns></returns>
        public List<EntryDescriptionVO> getList()
        {
            List<EntryDescriptionVO> vos = new List<EntryDescriptionVO>();
            // Runs with no parameters, and rows are added in the order the procedure returns them.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3006_EDENTRYDESCRIPTION_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                EntryDescriptionVO vo = new EntryDescriptionVO();
                populateVO(vo, dr, true);
                vos.Add(vo);
            }
            return vos;
        }
    }
}
