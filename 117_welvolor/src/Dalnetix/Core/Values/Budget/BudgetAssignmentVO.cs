/*
 * Holds one budget assignment: an amount in a currency given to a user for a budget and period.
 */
namespace dalnetix.Core.Values.Budget
{
    public class BudgetAssignmentVO : TelsaVio.Core.Values.BaseVO
    {
        public BudgetVO Budget { get; set; }
        public TelsaVio.Core.Values.UserVO User { get; set; }
        public BudgetPeriodVO Period { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
    }
}
