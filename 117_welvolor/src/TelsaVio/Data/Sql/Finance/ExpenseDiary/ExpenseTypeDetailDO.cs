/*
 * Reads expense-type detail rows through stored procedures and attaches them to entry types or
 * entry descriptions. One private mapper fills the ExpenseTypeDetail held by an EntryTypeVO; the
 * other fills a standalone ExpenseTypeDetailVO, including its link back to the entry type. Both
 * skip DBNull cells and match column names in upper case. The finder methods pick the mapper and
 * whether base fields are filled. LoadDetails fetches every detail in one call and hands each one
 * to the entry type it belongs to. The constructor is private, so the class is only reached
 * through Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.SqlClient;



// memphis
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;



namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
    public class ExpenseTypeDetailDO : BaseDO
    {
        #region Instance

        private static ExpenseTypeDetailDO _instance;
        private ExpenseTypeDetailDO()
        {
        }

        public static ExpenseTypeDetailDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ExpenseTypeDetailDO();
                }
                return _instance;
            }
        }

        #endregion


        #region Dml Methods

        /// <summary>
        /// Defaults to no base fields, so IsLoaded ends up false.
        /// </summary>
        private void populateVO(EntryTypeVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        } 

        /// <summary>
        /// Writes into vo.ExpenseTypeDetail, which must already exist. populateBaseValueObject runs
        /// for each non-null column before the switch. ID_0023_EXPTYPE is not read here, because
        /// the entry type is the vo itself.
        /// </summary>
        private void populateVO(EntryTypeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (!dr[c].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo.ExpenseTypeDetail, c, dr);
                    }
                    switch (c.ColumnName.ToUpper())
                    {
                        case "ID_3005":
                            vo.ExpenseTypeDetail.Id = (Guid)dr[c];
                            break;                            
                        case "SAPACCOUNT_3005":
                            vo.ExpenseTypeDetail.SapAccount = dr[c].ToString();
                            break;
                        case "DEFAULTVAT_3005":
                            if (dr[c].Equals(DBNull.Value))
                            {
                                vo.ExpenseTypeDetail.DefaultVAT = null;
                            }
                            else
                            {
                                // The value goes through its string form and Double.Parse with the
                                // current culture; a stored 21, for example, becomes 21.0.
                                vo.ExpenseTypeDetail.DefaultVAT = Double.Parse(dr[c].ToString());
                            }
                            break;
                        case "ID_3006_EDENTRYDESCRIPTION":
                            vo.ExpenseTypeDetail.Description = new EntryDescriptionVO((Guid)dr[c]);
                            break;
                    }
                }
            }
            vo.ExpenseTypeDetail.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Unlike the entry-type mapper, this one also sets EntryType as an id-only stub from
        /// ID_0023_EXPTYPE.
        /// </summary>
        private void populateVO(ExpenseTypeDetailVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (!dr[c].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, c, dr);
                    }
                    switch (c.ColumnName.ToUpper())
                    {
                        case "ID_3005":
                            vo.Id = (Guid)dr[c];
                            break;
                        case "ID_0023_EXPTYPE":
                            vo.EntryType = new EntryTypeVO((Guid)dr[c]);
                            break;
                        case "SAPACCOUNT_3005":
                            vo.SapAccount = dr[c].ToString();
                            break;
                        case "DEFAULTVAT_3005":
                            if (dr[c].Equals(DBNull.Value))
                            {
                                vo.DefaultVAT = null;
                            }
                            else
                            {
                                vo.DefaultVAT = Double.Parse(dr[c].ToString());
                            }
                            break;
                        case "ID_3006_EDENTRYDESCRIPTION":
                            vo.Description = new EntryDescriptionVO((Guid)dr[c]);
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills pExpense.ExpenseTypeDetail in place from the first row, without base fields. It
        /// returns false and changes nothing when there is no row.
        /// </summary>
        public bool FindForEntryType(EntryTypeVO pExpense)
        {
            SqlParameter[] sqlParams = new SqlParameter[]{
				SqlHelper.createSqlParameter("@ID_0023_EXPTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pExpense.Id))
			};
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3005_EXPENSETYPEDETAIL_find_forExpense", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(pExpense, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Returns a new, fully loaded VO from the first row. It returns null when there is no
        /// dataset, no table or no row.
        /// </summary>
        public ExpenseTypeDetailVO FindForEntryType(Guid pEntryTypeId)
        {
            SqlParameter[] sqlParams = new SqlParameter[]{
				SqlHelper.createSqlParameter("@ID_0023_EXPTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pEntryTypeId))
			};
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3005_EXPENSETYPEDETAIL_find_forExpense", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            ExpenseTypeDetailVO vo = new ExpenseTypeDetailVO();
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Replaces pDescription.Detail only when a row exists. The new detail has no base fields
        /// and is left with IsLoaded false.
        /// </summary>
        public bool findForDescription(EntryDescriptionVO pDescription)
        {
            SqlParameter[] sqlParams = new SqlParameter[]{
				SqlHelper.createSqlParameter("@ID_3006_EDENTRYDESCRIPTION", SqlDbType.UniqueIdentifier, getParameterValue(pDescription.Id))
			};
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3005_EXPENSETYPEDETAIL_find_forDescription", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            pDescription.Detail = new ExpenseTypeDetailVO();
            populateVO(pDescription.Detail, ds.Tables[0].Rows[0], false);
            return true;
        }

        #endregion
        /// <summary>
        /// The copy holds the same VO references as types, so details added through result also
        /// show up on the caller's objects. Every row must carry ID_0023_EXPTYPE, because
        /// detail.EntryType.Id is read. Several details can land on one type. If there are no rows,
        /// types is returned unchanged.
        /// </summary>
        public List<EntryTypeVO> LoadDetails(List<EntryTypeVO> types)
        {
            var result = types.ToList();
            var ds = SqlHelper.ExecuteDataset("proc_T3005_EXPENSETYPEDETAIL_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return types;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var detail = new ExpenseTypeDetailVO();
                populateVO(detail, dr, true);
                // Linear search for the first type with a matching id. A detail with no matching
                // type is dropped.
                var type = result.Find(p => p.Id == detail.EntryType.Id);
                if (type != null)
                {
                    type.ExpenseTypeDetailList.Add(detail);
                }
            }
            return result;
        }
    }
}
