/*
 * Holds one budget assignment and gives static queries that forward to BudgetAssignmentDO. These
 * queries list assignments with their remaining amounts, either by user, date and territory or by
 * nullable budget, period, user, org unit and user type ids. A further query lists them for sets
 * of budgets, periods and org units.
 */
using System;
using System.Collections.Generic;

using dalnetix.Data.Sql.Budget;
using dalnetix.Core.Values.Budget;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance;

namespace dalnetix.Core.Objects.Budget
{
    public class BudgetAssignmentBO : IBusinessObject
    {
        /// <summary>
        /// Starts with an empty value object, so Values is not null after the parameterless
        /// constructor.
        /// </summary>
        private BudgetAssignmentVO _vo = new BudgetAssignmentVO();

        public BudgetAssignmentBO() {}


        public BudgetAssignmentBO(BudgetAssignmentVO pVO)
        {
            // A null argument is replaced by a new empty value object.
            _vo = (pVO == null)
                    ? new BudgetAssignmentVO()
                    : pVO;
        }


        public BudgetAssignmentVO Values
        {
            get { return _vo; }
            // Unlike the constructor, the setter stores null if it is given null.
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }


        public static List<BudgetAssignmentWithRemainderVO> listBudgetAssignmentWithRemainder(UserVO pUser, DateTime pDateTime, string pTerritory)
        {
            // Defaults showInBudgetTabOnly to false, so assignments are not limited to the budget
            // tab.
            return listBudgetAssignmentWithRemainder(pUser,pDateTime,pTerritory, false);
        }

        public static List<BudgetAssignmentWithRemainderVO> listBudgetAssignmentWithRemainder(UserVO pUser, DateTime pDateTime, string pTerritory, bool showInBudgetTabOnly)
        {
            return BudgetAssignmentDO.Instance.listBudgetAssignmentWithRemainder(pUser, pDateTime, pTerritory, showInBudgetTabOnly);
        }

        public static List<BudgetAssignmentVO> listForBudgetAndPeriodAndUserAndOrgUnit(
            Guid? pBudgetId, Guid? pBudgetPeriodId, Guid? pUserId, Guid? pOrgunitId, Guid? pUserTypeId)
        {
            // The nullable ids are passed to the data object unchanged.
            return BudgetAssignmentDO.Instance.listForBudgetAndPeriodAndUserAndOrgUnit(pBudgetId, pBudgetPeriodId, pUserId, pOrgunitId, pUserTypeId);
        }

        public static List<BudgetAssignmentVO> listForBudgetsAndPeriodsAndOrgUnits(
            List<BudgetVO> pBudget, List<BudgetPeriodVO> pBudgetPeriod, List<OrgUnitVO> pOrgunit)
        {
            return BudgetAssignmentDO.Instance.listForBudgetsAndPeriodsAndOrgUnits(pBudget, pBudgetPeriod, pOrgunit);
        }
    }
}
