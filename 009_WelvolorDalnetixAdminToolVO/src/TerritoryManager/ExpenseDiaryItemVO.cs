/*
 * Models an expense-diary item of the territory-management configuration: an ATConfigItemVO that
 * also holds lists of cost centers and expense types. A new item gets TM origin, the
 * TerritoryManagement group and a TmPrefix key ending in a Guid. Converting from any
 * ATConfigItemVO copies its scalar settings and moves a CalcPrefix key to TmPrefix. Clone gives an
 * independent copy whose lists hold clones of the original entries.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ExpenseDiaryItemVO : ATConfigItemVO
    {
        private List<CostCenterVO> costCenters;
        private List<ExpenseTypeVO> expenseTypes;

        /// <summary>
        /// Created on first read, so callers and Clone can add to it without a null check;
        /// assigning null only makes the next read create a fresh empty list.
        /// </summary>
        public List<CostCenterVO> CostCenters
        {
            get
            {
                if (costCenters == null)
                {
                    costCenters = new List<CostCenterVO>();
                }
                return costCenters;
            }
            set { costCenters = value; }
        }

        public List<ExpenseTypeVO> ExpenseTypes
        {
            get
            {
                if (expenseTypes == null)
                {
                    expenseTypes = new List<ExpenseTypeVO>();
                }
                return expenseTypes;
            }
            set { expenseTypes = value; }
        }

        /// <summary>
        /// Copies only the scalar settings of the source, so both lists start empty; Type is always
        /// set to ExpenseDiary, whatever the source's type.
        /// </summary>
        public ExpenseDiaryItemVO(ATConfigItemVO pClonedVO)
            : base(pClonedVO)
        {
            this.AllowEdit = pClonedVO.AllowEdit;
            this.CountExpensesForEmployees = pClonedVO.CountExpensesForEmployees;
            this.Description = pClonedVO.Description;
            this.Hidden = pClonedVO.Hidden;
            this.HiddenFromGrid = pClonedVO.HiddenFromGrid;
            this.FixedInGrid = pClonedVO.FixedInGrid;
            this.Key = pClonedVO.Key;
            // Moves a CalcPrefix key to the TmPrefix namespace; Replace swaps every occurrence of
            // CalcPrefix in the key, and a null key stays null.
            if (this.Key != null && this.Key.StartsWith(CalcPrefix))
            {
                this.Key = this.Key.Replace(CalcPrefix, TmPrefix);
            }
            this.Name = pClonedVO.Name;
            this.Origin = pClonedVO.Origin;
            this.ShortName = pClonedVO.ShortName;
            this.Type = ItemType.ExpenseDiary;
            this.Width = pClonedVO.Width;
            this.GroupName = pClonedVO.GroupName;
            this.DateFrom = pClonedVO.DateFrom;
            this.DateTo = pClonedVO.DateTo;
        }

        public ExpenseDiaryItemVO()
            : base()
        {
            this.Origin = ItemOrigin.TM;
            this.GroupName = TerritoryManagement;
            this.Width = -1;
            this.Type = ItemType.ExpenseDiary;
            // The key ends in a 36-character Guid string, which Clone relies on when it cuts off
            // the suffix.
            this.Key = TmPrefix + Guid.NewGuid().ToString();
        }

        public override ATConfigItemVO Clone(bool pCloneKey)
        {
            var clone = new ExpenseDiaryItemVO();
            if (pCloneKey)
            {
                clone.Key = this.Key;
            }
            else
            {
                // Drops the last 36 characters, the length of Guid.ToString(), and appends a fresh
                // Guid, so TmPrefix + oldGuid becomes TmPrefix + newGuid; a key shorter than 36
                // characters makes Substring throw.
                clone.Key = this.Key.Substring(0, this.Key.Length - 36) + Guid.NewGuid().ToString();
            }

            clone.AllowEdit = this.AllowEdit;
            clone.CountExpensesForEmployees = this.CountExpensesForEmployees;
            clone.Description = this.Description;
            clone.GroupName = this.GroupName;
            clone.Hidden = this.Hidden;
            clone.HiddenFromGrid = this.HiddenFromGrid;
            clone.FixedInGrid = this.FixedInGrid;
            clone.Name = this.Name;
            clone.Origin = this.Origin;
            clone.ShortName = this.ShortName;
            clone.Type = this.Type;
            clone.Width = this.Width;
            foreach (var costCenter in CostCenters)
            {
                // Entries are cloned with their ids kept, so the copy's lists can change without
                // touching the original's.
                clone.CostCenters.Add((CostCenterVO)costCenter.Clone(true));
            }
            foreach (var expenseType in ExpenseTypes)
            {
                clone.ExpenseTypes.Add((ExpenseTypeVO)expenseType.Clone(true));
            }
            clone.DateFrom = this.DateFrom;
            clone.DateTo = this.DateTo;
            return clone;
        }
    }
}
