/*
 * Groups budget elements under a string key. The list is created on first read, so Budgets never
 * returns null. Clone copies the key and passes each element through its own Clone.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    public class BudgetCountryVO
    {
        public string Key { get; set; }

        List<BudgetElementVO> budgets;
        public List<BudgetElementVO> Budgets 
        {
            get
            {
                if (budgets == null)
                {
                    budgets = new List<BudgetElementVO>();
                }
                return budgets;
            }
            set { budgets = value; }
        }
        #region Clone
        public BudgetCountryVO Clone()
        {
            BudgetCountryVO budgetCountry = new BudgetCountryVO();
            budgetCountry.Key = this.Key;
            // Reading Budgets here creates an empty list on the source if none existed yet.
            foreach (var budget in Budgets)
            {
                budgetCountry.Budgets.Add(budget.Clone());
            }

            return budgetCountry;
        }
        #endregion
    }
}
