/*
 * Reads and writes budget assignment rows through stored procedures and maps result rows onto
 * assignment value objects. The list methods build SqlParameter arrays, run a procedure through
 * SqlHelper, and pass each row of the first result table to populateVO. populateVO fills the
 * scalar columns and, when asked, replaces the id-only Budget, User and Period references with
 * full objects read from the same row. populateBudgetAssignmentWithRemainderVO adds the
 * REMAINING_AMOUNT column on top of that. SaveChangedBudgetAssignmentVOCollection runs save or
 * delete for each changed item inside one transaction scope and connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using dalnetix.Core.Values.Budget;

namespace dalnetix.Data.Sql.Budget
{
    public class BudgetAssignmentDO : TelsaVio.Data.Sql.BaseDO
    {
        /// <summary>
        /// Lazily created instance handed out by Instance; the private constructor keeps other code
        /// from making more.
        /// </summary>
        private static BudgetAssignmentDO _instance;

        public static BudgetAssignmentDO Instance
        {
            get
            {
                // Created on the first call; later calls return the same object.
                if (_instance == null)
                {
                    _instance = new BudgetAssignmentDO();
                }
                return _instance;
            }
        }

        private BudgetAssignmentDO()
        {
        }

        /// <summary>
        /// Fills vo from one row by visiting every column of the row's table and skipping DBNull
        /// values, so a column that is absent or null leaves the matching property unchanged. The
        /// three foreign-key columns give id-only Budget, User and Period objects; with
        /// populateRelatedVO the Budget and User data objects then read full objects from the same
        /// row.
        /// </summary>
        public void populateVO(dalnetix.Core.Values.Budget.BudgetAssignmentVO vo, DataRow dr, bool populateBaseVO, bool populateRelatedVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    // Called for each non-null column, so base fields are matched column by
                    // column, like the switch below.
                    if (populateBaseVO)
                    {
                       populateBaseValueObject(vo, dc, dr);    
                    }

                    // Column names not listed here are ignored, which lets one row also carry the
                    // columns of the related budget, period, user and person.
                    switch (dc.ColumnName)
                    {
                        case "ID_3505":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_3500_BUDGET":
                            vo.Budget = new dalnetix.Core.Values.Budget.BudgetVO((Guid)dr[dc]);
                            break;
                        case "ID_0090_USER":
                            vo.User = new TelsaVio.Core.Values.UserVO((Guid)dr[dc]);
                            break;
                        case "ID_3503_PERIOD":
                            vo.Period = new BudgetPeriodVO((Guid)dr[dc]);
                            break;
                        case "AMOUNT_3505":
                            // The unboxing cast needs the column to arrive as decimal; a boxed
                            // value of another numeric type would not convert.
                            vo.Amount = (decimal)dr[dc];
                            break;
                        case "CURRENCY_3505":
                            vo.Currency = dr[dc].ToString();
                            break;
                    }
                }
            }

            // Without related objects the references stay id-only, as built in the switch above.
            if (!populateRelatedVO)
                return;

            // The related objects are read from the same row, so the procedure's result must carry
            // their columns next to the assignment's.
            BudgetVO b = new BudgetVO();
            BudgetDO.Instance.populateVO(b, dr, true);
            BudgetPeriodVO p = new BudgetPeriodVO();
            BudgetDO.Instance.populateBudgetPeriodVO(p, dr, true);
            TelsaVio.Core.Values.UserVO u = new TelsaVio.Core.Values.UserVO();
            TelsaVio.Data.Sql.UserDO.Instance.populateVO(u, dr, true);
            // The person columns go into the user's Person object rather than into a new one.
            TelsaVio.Data.Sql.PersonDO.Instance.populateVO(u.Person, dr, true);

            // A related object replaces the id-only reference only when the ids agree; if the
            // row's budget columns describe a budget other than ID_3500_BUDGET, vo keeps the
            // id-only budget.
            if (vo.Budget.Id.Equals(b.Id))
                vo.Budget = b;
            if (vo.User.Id.Equals(u.Id))
                vo.User = u;
            if (vo.Period.Id.Equals(p.Id))
                vo.Period = p;

        }

        /// <summary>
        /// Runs populateVO with related objects always loaded, then walks the columns again only to
        /// pick up REMAINING_AMOUNT. A null remainder leaves RemainingAmount as it was, which is 0
        /// for a new object.
        /// </summary>
        public void populateBudgetAssignmentWithRemainderVO(BudgetAssignmentWithRemainderVO vo, System.Data.DataRow dr, bool populateBaseVO)
        {
            populateVO(vo, dr, populateBaseVO, true);
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (dc.ColumnName == "REMAINING_AMOUNT")
                    {
                        vo.RemainingAmount = (decimal)dr[dc];
                    }
                }
            }
        }

        /// <summary>
        /// Lists one user's assignments with remaining amounts for a date and territory through the
        /// remainder procedure. Each row is loaded with its related budget, period and user, and
        /// the list is empty when the procedure returns no table.
        /// </summary>
        public List<BudgetAssignmentWithRemainderVO> listBudgetAssignmentWithRemainder(TelsaVio.Core.Values.UserVO pUser, DateTime pDateTime, String pTerritory, bool showInBudgetTabOnly)
        {
            var returnCol = new List<BudgetAssignmentWithRemainderVO>();

            int i = 0;
            // The counter i fills the array in order, so the array size must equal the number of
            // parameters added.
            SqlParameter[] parameters = new SqlParameter[4];
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser.Id));
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@DATE_3503", SqlDbType.DateTime, getParameterValue(pDateTime));
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@COUNTRY", SqlDbType.VarChar, getParameterValue(pTerritory));
            // The flag is passed as it stands rather than through getParameterValue, so it always
            // carries a value.
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@SHOWINBUDGET_ONLY", SqlDbType.Bit, showInBudgetTabOnly);

            DataSet dsResult = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("proc_T3505_BUDGETASSIGNMENT_list_WithRemainingAmount", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dsResult.Tables.Count < 1)
                return returnCol;

            foreach (DataRow dr in dsResult.Tables[0].Rows)
            {
                var vo = new BudgetAssignmentWithRemainderVO();
                populateBudgetAssignmentWithRemainderVO(vo, dr, true);
                returnCol.Add(vo);
            }

            return returnCol;
        }

        /// <summary>
        /// Lists assignments filtered by any mix of budget, period, user, org unit and person type.
        /// Only id-only references are built, because populateVO runs without related objects.
        /// </summary>
        public List<BudgetAssignmentVO> listForBudgetAndPeriodAndUserAndOrgUnit(Guid? pBudgetId, Guid? pBudgetPeriodId, Guid? pUserId, Guid? pOrgunitId, Guid? pUserTypeId)
        {
            List<BudgetAssignmentVO> returnCol = new List<BudgetAssignmentVO>();

            int i = 0;
            SqlParameter[] parameters = new SqlParameter[5];
            // Guid.Empty is sent as null, the same as a null argument. For example, pUserId =
            // Guid.Empty gives a null @ID_0090_USER.
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, (pUserId == Guid.Empty) ? null : pUserId);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3503_PERIOD", SqlDbType.UniqueIdentifier, (pBudgetPeriodId == Guid.Empty) ? null : pBudgetPeriodId);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3500_BUDGET", SqlDbType.UniqueIdentifier, (pBudgetId == Guid.Empty) ? null : pBudgetId);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, (pOrgunitId == Guid.Empty) ? null : pOrgunitId);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, (pUserTypeId == Guid.Empty) ? null : pUserTypeId);

            DataSet dsResult = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("proc_T3505_BUDGETASSIGNMENT_list", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dsResult.Tables.Count == 0)
                return returnCol;

            foreach (DataRow dr in dsResult.Tables[0].Rows)
            {
                var vo = new BudgetAssignmentVO();
                populateVO(vo, dr, true, false);
                returnCol.Add(vo);
            }

            return returnCol;
        }

        /// <summary>
        /// This method will retrieve a collection of BudgetAssignmentVOs where the Budget, Period and Orgunit match the BudgetVOs, BudgetPeriodVO and Orgunits of the collections.
        /// If any of the collections is null, the search is performed without that parameter.
        /// Related Instances are populated
        /// </summary>
        public List<BudgetAssignmentVO> listForBudgetsAndPeriodsAndOrgUnits(List<BudgetVO> pBudget, List<BudgetPeriodVO> pBudgetPeriod, List<TelsaVio.Core.Values.OrgUnitVO> pOrgUnit)
        {
            var returnCol = new List<BudgetAssignmentVO>();

            // The id strings are built for every list, but a null list sends a null parameter
            // instead of its string.
            string budgetPeriodString = buildIdListSQL(pBudgetPeriod, false);
            string budgetString = buildIdListSQL(pBudget, false);
            string orgUnitString = buildIdListSQL(pOrgUnit, false);

            int i = 0;
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@BUDGETPERIOD_ID_list", SqlDbType.VarChar, (pBudgetPeriod != null) ? budgetPeriodString : null);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@BUDGET_ID_list",SqlDbType.VarChar, (pBudget != null) ? budgetString :null);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ORGUNIT_ID_list", SqlDbType.VarChar, (pOrgUnit != null) ? orgUnitString : null);
               
            DataSet dsResult = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("proc_T3505_BUDGETASSIGNMENT_forBudgetsBUsPeriods_list", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (dsResult.Tables.Count < 1)
                return returnCol;

            foreach (DataRow dr in dsResult.Tables[0].Rows)
            {
                var vo = new BudgetAssignmentVO();
                // Related objects are loaded here, so each assignment gets its full budget, period
                // and user from the row.
                populateVO(vo, dr,true,true);
                returnCol.Add(vo);
            }

            //Populate additional OrgUnitMemberships. 
            if (dsResult.Tables.Count > 1 && dsResult.Tables[0].Rows.Count > 0)
            {
                // The second result table holds org unit memberships. Each membership is added to
                // every assignment whose user's person has the same id, so one membership can go
                // to several assignments of the same person.
                foreach (DataRow dr in dsResult.Tables[1].Rows)
                {
                    var beOu = new TelsaVio.Core.Values.BEOrgUnitVO();
                    TelsaVio.Data.Sql.OrgUnitDO.Instance.populateBEOrgUnitVO(beOu, dr);
                    foreach (BudgetAssignmentVO ba in returnCol)
                    {
                        // Each membership row is compared with every assignment, so the work is
                        // memberships times assignments.
                        if (ba.User.Person.Id.Equals(beOu.Person.Id))
                        {
                            ba.User.Person.OrgUnits.Add(beOu);
                        }
                    }
                }
            }

            return returnCol;
        }

        /// <summary>
        /// Writes every changed assignment in one transaction: Updated items are saved, Deleted
        /// items are deleted, and other states are skipped. Complete is reached only when every
        /// call returns without an exception; leaving the scope without Complete ends the
        /// transaction without committing it.
        /// </summary>
        public void SaveChangedBudgetAssignmentVOCollection(List<BudgetAssignmentVO> pChangedBudgetAssignmentVOCollection, TelsaVio.Core.Values.UserVO pChangeUser)
        {

            using (System.Transactions.TransactionScope scope = TelsaVio.Data.Sql.SqlConnector.CreateTransaction())
            {
                using (TelsaVio.Data.Sql.SqlConnector.SafeOpenConnection(false))
                {
                    foreach (BudgetAssignmentVO currentVO in pChangedBudgetAssignmentVOCollection)
                    {
                        switch (currentVO.State)
                        {
                            case welvolor.dalnetix.Core.Values.State.Updated:
                                    save(currentVO, pChangeUser);
                                break;
                            case welvolor.dalnetix.Core.Values.State.Deleted:
                                delete(currentVO, pChangeUser);
                                break;
                        }
                    }
                    // Called inside the connection block, after the last item and before the
                    // connection and the scope are disposed.
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Returns false without touching the database for a null object or an empty id. Otherwise
        /// it runs the delete procedure and returns true, with no check of the rows affected.
        /// </summary>
        public bool delete(BudgetAssignmentVO pVO,TelsaVio.Core.Values.UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty)
                return false;

            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3505", SqlDbType.UniqueIdentifier, pVO.Id);
            // An empty login name is sent as null; the parameter is sized to 50 characters.
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);

            TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery("proc_T3505_BUDGETASSIGNMENT_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Uses the same guard as delete: null or an empty Id returns false. Budget, User and
        /// Period must be set, because their ids are read directly.
        /// </summary>
        public bool save(BudgetAssignmentVO pVO, TelsaVio.Core.Values.UserVO pChangeUser)
        {
            if (pVO == null || pVO.Id == Guid.Empty)
                return false;

            int i = 0;
            SqlParameter[] parameters = new SqlParameter[7];
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3505", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3500_BUDGET", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Budget.Id));
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pVO.User.Id));
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_3503_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Period.Id));
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@AMOUNT_3505", SqlDbType.Money, pVO.Amount);
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
            // Currency is sent as a fixed three-character Char value.
            parameters[i++] = TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@CURRENCY_3505", SqlDbType.Char, 3, pVO.Currency);

            TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery("proc_T3505_BUDGETASSIGNMENT_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }
    }
}
