/*
 * Reads and writes budgets, budget periods and the expense-diary items attached to budgets by
 * calling stored procedures through SqlHelper. Each populate method maps a DataRow onto a value
 * object column by column, and the list methods use them to build object graphs from the returned
 * tables. list() joins two result tables in memory: link rows are matched to their full budget
 * items by Id and then attached to their budget. save() and delete() run inside one transaction
 * object and walk the budget's attached items, writing or removing each item together with its
 * link row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Budget;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;

namespace dalnetix.Data.Sql.Budget
{
    /// <summary>
    /// Data-access object for budgets, used through the single instance exposed by Instance.
    /// </summary>
    public class BudgetDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance; stays null until Instance is first read.
        /// </summary>
        private static BudgetDO _instance = null;
        /// <summary>
        /// Creates the instance on first access and returns that same object on later reads.
        /// </summary>
        public static BudgetDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new BudgetDO();
                return _instance;
            }
        }

        private BudgetDO()
        { }

        #region Populate

        /// <summary>
        /// Maps the row without passing its columns to populateBaseValueObject.
        /// </summary>
        public void populateVO(BudgetVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Columns holding DBNull are skipped, so the matching properties keep whatever value the
        /// object already had. Unknown column names fall through to default and are ignored. When
        /// populateBaseVO is true, every non-null column is also handed to the inherited
        /// populateBaseValueObject. The casts unbox directly, so each column's SQL type must map
        /// exactly to the property type (a bit column for the flags, an int for ASSIGNMENT_COUNT),
        /// or an InvalidCastException is thrown.
        /// </summary>
        public void populateVO(BudgetVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (!dr[dc].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3500":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "NAME_3500":
                            vo.Name = (String)dr[dc];
                            break;
                        case "ASSIGNMENT_COUNT":
                            vo.AssignmentCount = (int)dr[dc];
                            break;
                        case "SHOWINANNUAL_3500":
                            vo.ShowInAnnualSummary = (bool)dr[dc];
                            break;
                        case "SHOWINBUDGETTAB_3500":
                            vo.ShowInBudgetTab = (bool)dr[dc];
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a link row between a budget and a budget item. EDBudgetItem is only a placeholder
        /// holding the item's Id; list() later swaps it for the fully populated item with that Id.
        /// </summary>
        public void populateEDItemBudgetedVO(EDItemBudgetedVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (!dr[dc].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3502":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_3500_BUDGET":
                            vo.BudgetId = (Guid)dr[dc];
                            break;
                        case "ID_3501_EDITEM":
                            vo.EDBudgetItem = new EDBudgetItemVO((Guid)dr[dc]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a budget item from a row. The expense type, payment type, cost center and entry
        /// description are each created from their Id alone, with no other fields loaded.
        /// </summary>
        public void populateEDBudgetItemVO(EDBudgetItemVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (!dr[dc].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3501":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0023_EXPENSETYPE":
                            vo.ExpenseType = new EntryTypeVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_PAYMENTTYPE":
                            vo.PaymentType = new EDPaymentTypeVO((Guid)dr[dc]);
                            break;
                        case "ID_0700_COSTCENTER":
                            vo.CostCenter = new CostCenterVO((Guid)dr[dc]);
                            break;
                        case "ID_3006_EDENTRYDESCRIPTION":
                            vo.EntryDescription = new EntryDescriptionVO((Guid)dr[dc]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region DMLs

        /// <summary>
        /// Returns every budget with its attached items. When fewer than two tables come back, the
        /// result is an empty list, even if the first table held budgets.
        /// </summary>
        public List<BudgetVO> list()
        {
            List<BudgetVO> L = new List<BudgetVO>();
            // The procedure is called with no parameters. Table 0 holds budgets; each row of table
            // 1 carries the columns of both a link and its budget item.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3500_BUDGET_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables.Count < 2)
                return L;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BudgetVO vo = new BudgetVO();
                populateVO(vo, dr, true);
                // Starts each budget with an empty list, so the attach step below can add items
                // without a null check.
                vo.EDItemsBudgeted = new List<EDItemBudgetedVO>();
                L.Add(vo);
            }

            var EDs = new List<EDItemBudgetedVO>();
            // First pass over table 1 builds the link objects.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                EDItemBudgetedVO vo = new EDItemBudgetedVO();
                populateEDItemBudgetedVO(vo, dr, true);
                EDs.Add(vo);
            }

            var EDItems = new List<EDBudgetItemVO>();
            // Second pass over the same rows builds the budget items. With 3 rows in table 1, both
            // lists hold 3 entries, in the same order.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                EDBudgetItemVO vo = new EDBudgetItemVO();
                populateEDBudgetItemVO(vo, dr, true);
                EDItems.Add(vo);
            }

            // For each link, a linear search over the items and then over the budgets; the cost
            // grows with links × (items + budgets).
            foreach (var edItem in EDs)
            {
                foreach (var ed in EDItems)
                {
                    // A link whose EDBudgetItem is null keeps it null and is still attached to its
                    // budget below.
                    if (edItem.EDBudgetItem != null)
                    {
                        if (edItem.EDBudgetItem.Id.Equals(ed.Id))
                        {
                            // Replaces the Id-only placeholder with the full item. For example, a
                            // link whose ID_3501_EDITEM is X gets the item whose ID_3501 is X; the
                            // search stops at the first match.
                            edItem.EDBudgetItem = ed;
                            break;
                        }
                    }
                }

                foreach (var budget in L)
                {
                    // Only the first budget with a matching Id receives the link; a link whose
                    // BudgetId matches no budget is left out of the result.
                    if (edItem.BudgetId.Equals(budget.Id))
                    {
                        budget.EDItemsBudgeted.Add(edItem);
                        break;
                    }
                }
            }

            return L;
        }

        /// <summary>
        /// Same column-by-column mapping as populateVO, for budget period rows; DBNull columns
        /// leave their properties unchanged.
        /// </summary>
        public void populateBudgetPeriodVO(BudgetPeriodVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (!dr[dc].Equals(DBNull.Value))
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3503":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "VALIDFROM_3503":
                            vo.ValidFrom = (DateTime)dr[dc];
                            break;
                        case "VALIDTO_3503":
                            vo.ValidTo = (DateTime)dr[dc];
                            break;
                        case "NAME_3503":
                            vo.Name = (String)dr[dc];
                            break;
                        case "ASSIGNMENT_COUNT":
                            vo.AssignmentCount = (int)dr[dc];
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no table; otherwise one populated period
        /// per row of table 0.
        /// </summary>
        public List<BudgetPeriodVO> listPeriods()
        {
            List<BudgetPeriodVO> L = new List<BudgetPeriodVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3503_BUDGETPERIOD_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables.Count < 1)
                return L;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                BudgetPeriodVO vo = new BudgetPeriodVO();
                populateBudgetPeriodVO(vo, dr, true);
                L.Add(vo);
            }

            return L;
        }

        /// <summary>
        /// Inserts or updates a period and returns its Id.
        /// </summary>
        public Guid saveBudgetPeriod(BudgetPeriodVO pBudgetPeriod, UserVO pChangeUser)
        {
            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[5];
            // The Id goes in and comes back as an output, so the procedure can report the Id of
            // the row it wrote.
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3503", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pBudgetPeriod.Id));
            param[paramCount++] = SqlHelper.createSqlParameter("@NAME_3503", SqlDbType.NVarChar, 200, getParameterValue(pBudgetPeriod.Name));
            param[paramCount++] = SqlHelper.createSqlParameter("@VALIDFROM_3503", SqlDbType.DateTime, getParameterValue(pBudgetPeriod.ValidFrom));
            param[paramCount++] = SqlHelper.createSqlParameter("@VALIDTO_3503", SqlDbType.DateTime, getParameterValue(pBudgetPeriod.ValidTo));
            // An empty login name is sent as null. This same rule is applied in each write method
            // of this class.
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3503_BUDGETPERIOD_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Copies the Id the procedure left in the output parameter back onto the passed
            // object, so the caller's object carries the stored Id after the call.
            pBudgetPeriod.Id = (System.Guid)param[0].Value;

            return pBudgetPeriod.Id;
        }

        /// <summary>
        /// Removes one period by Id; the Id parameter is declared InputOutput, but its value is not
        /// read back after the call.
        /// </summary>
        public void deleteBudgetPeriod(BudgetPeriodVO pBudgetPeriod, UserVO pChangeUser)
        {
            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3503", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pBudgetPeriod.Id));
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3503_BUDGETPERIOD_delete", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Deletes a budget together with the items attached to it, inside one transaction object.
        /// </summary>
        public void delete(BudgetVO pBudget, UserVO pChangeUser)
        {
            using (var t = SqlConnector.CreateTransaction())
            {
                using (var conn = SqlConnector.SafeOpenConnection())
                {
                    //first delete EDItems budgeted
                    if (pBudget.EDItemsBudgeted != null && pBudget.EDItemsBudgeted.Count > 0)
                    {
                        // Each attached item is removed first: its budget item, then its link row.
                        // Only after all of them does the budget row itself go.
                        foreach (var budget in pBudget.EDItemsBudgeted)
                        {
                            deleteEDItemBudgetedVO(budget, pChangeUser);
                        }
                    }

                    int paramCount = 0;
                    SqlParameter[] param = new SqlParameter[2];
                    param[paramCount++] = SqlHelper.createSqlParameter("@ID_3500", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pBudget.Id));
                    param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
                    SqlHelper.ExecuteNonQuery("proc_T3500_BUDGET_delete", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                    // Complete is reached only if every procedure call above returned; an
                    // exception skips it.
                    t.Complete();
                };
            }
        }

        /// <summary>
        /// Writes the budget row and then each attached item within one transaction object.
        /// EDItemsBudgeted must not be null, because the loop below enumerates it without a check.
        /// </summary>
        public void save(BudgetVO pBudget, UserVO pChangeUser)
        {
            using (var t = SqlConnector.CreateTransaction())
            {
                using (var conn = SqlConnector.SafeOpenConnection())
                {
                    int paramCount = 0;
                    SqlParameter[] param = new SqlParameter[5];
                    param[paramCount++] = SqlHelper.createSqlParameter("@ID_3500", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pBudget.Id));
                    // The name is passed as it stands, not through getParameterValue as in the
                    // other Id and name parameters.
                    param[paramCount++] = SqlHelper.createSqlParameter("@NAME_3500", SqlDbType.NVarChar, 100, pBudget.Name);
                    param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
                    // The two flags are sent as Int 1 or 0, not as bit values.
                    param[paramCount++] = SqlHelper.createSqlParameter("@SHOWINANNUAL_3500", SqlDbType.Int, pBudget.ShowInAnnualSummary ? 1 : 0);
                    param[paramCount++] = SqlHelper.createSqlParameter("@SHOWINBUDGETTAB_3500", SqlDbType.Int, pBudget.ShowInBudgetTab ? 1 : 0);
                    SqlHelper.ExecuteNonQuery("proc_T3500_BUDGET_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                    // Items that saveEDItemBudgetedVO skips (null, empty Id, or no budget item)
                    // are not written, and the loop continues with the next one.
                    foreach (var edItemBudgeted in pBudget.EDItemsBudgeted)
                    {
                        saveEDItemBudgetedVO(edItemBudgeted, pChangeUser);
                    }
                    // Reached only after the budget row and every item call have returned without
                    // an exception.
                    t.Complete();
                };
            }
        }

        /// <summary>
        /// The caller must set an Id beforehand; an empty Guid makes this a no-op. The budget item
        /// is written before the link row that carries its Id.
        /// </summary>
        private void saveEDItemBudgetedVO(EDItemBudgetedVO pVO, UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty || pVO.EDBudgetItem == null)
                return;

            saveEDBudgetItemVO(pVO.EDBudgetItem, pChangeUser);

            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[4];
            // The Id is passed directly, while BudgetId and the item Id go through
            // getParameterValue.
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3502", SqlDbType.UniqueIdentifier, pVO.Id);
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3500_BUDGET", SqlDbType.UniqueIdentifier, getParameterValue(pVO.BudgetId));
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3501_EDITEM", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EDBudgetItem.Id));
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3502_EDITEMSBUDGETED_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Does nothing for a null item or an empty Id. ExpenseType is dereferenced without a
        /// check, so it must be set.
        /// </summary>
        private void saveEDBudgetItemVO(EDBudgetItemVO pVO, UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty)
                return;

            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[6];
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3501", SqlDbType.UniqueIdentifier, pVO.Id);
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_0023_EXPENSETYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ExpenseType.Id));
            // Payment type and cost center are optional and are sent as null when absent.
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_0023_PAYMENTTYPE", SqlDbType.UniqueIdentifier, pVO.PaymentType != null ? getParameterValue(pVO.PaymentType.Id) : null);
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, pVO.CostCenter != null ? getParameterValue(pVO.CostCenter.Id) : null);
            // The whole entry-description object is handed to getParameterValue, not its Id.
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3006_EDENTRYDESCRIPTION", SqlDbType.UniqueIdentifier, getParameterValue(pVO.EntryDescription));
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3501_EDBUDGETITEM_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Removes one budget item by Id; a null item or an empty Id is a no-op.
        /// </summary>
        private void deleteEDBudgetItemVO(EDBudgetItemVO pVO, UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty)
                return;

            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3501", SqlDbType.UniqueIdentifier, pVO.Id);
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3501_EDBUDGETITEM_delete", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Same guard as the save path. Here the budget item is removed before the link row, which
        /// is the opposite of the save order.
        /// </summary>
        private void deleteEDItemBudgetedVO(EDItemBudgetedVO pVO, UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty || pVO.EDBudgetItem == null)
                return;

            deleteEDBudgetItemVO(pVO.EDBudgetItem, pChangeUser);

            int paramCount = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[paramCount++] = SqlHelper.createSqlParameter("@ID_3502", SqlDbType.UniqueIdentifier, pVO.Id);
            param[paramCount++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T3502_EDITEMSBUDGETED_delete", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns the raw first table for a period, filtered by the given persons. Returns null
        /// when there is no data set or no table. reps must not be null, since it is enumerated
        /// directly.
        /// </summary>
        public DataTable ListByPeriod(BudgetPeriodVO period, List<PersonVO> reps)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_3503_BUDGETPERIOD", SqlDbType.UniqueIdentifier, getParameterValue(period)));
            var sb = new StringBuilder();
            foreach (var rep in reps)
            {
                // Each Id is wrapped in single quotes and followed by a comma, building a quoted,
                // comma-separated list in one string.
                sb.AppendFormat("'{0}',", rep.Id);
            }
            // With an empty reps list the builder stays empty and an empty string is sent.
            // With reps the last trailing comma is dropped, e.g. two
            // reps give "'a','b'".
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            // A VarChar size of -1 maps to varchar(max), so the list length is not capped.
            param.Add(SqlHelper.createSqlParameter("@REPS_LIST", SqlDbType.VarChar, -1, sb.ToString()));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3500_BUDGET_list_for_Period", param.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
                return null;

            return ds.Tables[0];
        }
        #endregion
    }
}
