/*
 * Holds one budget and gives static operations that forward to BudgetDO: listing budgets and
 * budget periods, saving and deleting both, and a per-period table for a set of people. When
 * budgets are listed with linked objects, each budgeted expense-diary item has its expense type,
 * payment type and cost center replaced by the full entry from the matching static list, found by
 * id.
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
    public class BudgetBO : IBusinessObject
    {
        private BudgetVO _vo = new BudgetVO();

        public BudgetBO() { }

        public BudgetBO(BudgetVO pVO)
        {
            // A null argument gives an empty BudgetVO, so Values starts non-null.
            this._vo = (pVO == null)
                ? new BudgetVO()
                : pVO;
        }

        public BudgetVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public static List<BudgetVO> list()
        {
            // The parameterless list loads linked objects by default.
            return list(true);
        }

        public static List<BudgetVO> list(bool pLoadLinkedObjects)
        {
            List<BudgetVO> tmp = BudgetDO.Instance.list();
            if (pLoadLinkedObjects)
            {
                // The linked objects are filled into the returned value objects in place.
                loadLinkedObjects(tmp);
            }
            return tmp;
        }

        private static void loadLinkedObjects(List<BudgetVO> list)
        {
            foreach (BudgetVO item in list)
            {
                loadLinkedObjects(item);
            }
        }

        /// <summary>
        /// The three static lists are reloaded on each call, before the loop. Each budget in a list
        /// triggers its own reload.
        /// </summary>
        private static void loadLinkedObjects(BudgetVO pBudget)
        {
            TelsaVio.Core.Objects.StaticLists.CostCenterSL.Instance.reload();
            TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryTypeSL.Instance.reload();
            welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists.EDPaymentTypeSL.Instance.reload();
            foreach (EDItemBudgetedVO item in pBudget.EDItemsBudgeted)
            {
                // A null reference is left null. Otherwise the reference is swapped for the
                // static-list entry with the same id, which carries the full data.
                if (item.EDBudgetItem.ExpenseType != null)
                {
                    item.EDBudgetItem.ExpenseType = TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryTypeSL.Instance.getItemById(item.EDBudgetItem.ExpenseType.Id);
                }
                if (item.EDBudgetItem.PaymentType != null)
                {
                    item.EDBudgetItem.PaymentType = welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists.EDPaymentTypeSL.Instance.getItemById(item.EDBudgetItem.PaymentType.Id);
                }
                if (item.EDBudgetItem.CostCenter != null)
                {
                    item.EDBudgetItem.CostCenter = TelsaVio.Core.Objects.StaticLists.CostCenterSL.Instance.getItemById(item.EDBudgetItem.CostCenter.Id);
                }
            }
        }

        public static List<BudgetPeriodVO> listPeriods()
        {
            return BudgetDO.Instance.listPeriods();
        }

        public static Guid saveBudgetPeriod(BudgetPeriodVO pBudgetPeriod, UserVO pChangeUser)
        {
            return BudgetDO.Instance.saveBudgetPeriod(pBudgetPeriod, pChangeUser);
        }

        public static void deleteBudgetPeriod(BudgetPeriodVO pBudgetPeriod, UserVO pChangeUser)
        {
            BudgetDO.Instance.deleteBudgetPeriod(pBudgetPeriod, pChangeUser);
        }

        public static void delete(BudgetVO pBudget, UserVO pChangeUser)
        {
            BudgetDO.Instance.delete(pBudget, pChangeUser);
        }

        public static void save(BudgetVO pBudget, UserVO pChangeUser)
        {
            BudgetDO.Instance.save(pBudget, pChangeUser);
        }

        /// <summary>
        /// Returns a DataTable rather than value objects, built by the data object from the period
        /// and the given people.
        /// </summary>
        public static System.Data.DataTable ListByPeriod(BudgetPeriodVO period, List<PersonVO> reps)
        {
            return Data.Sql.Budget.BudgetDO.Instance.ListByPeriod(period, reps);
        }
    }
}
