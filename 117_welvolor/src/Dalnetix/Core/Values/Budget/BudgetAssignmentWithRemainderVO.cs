/*
 * Adds the remaining amount to a budget assignment for remainder listings.
 */
namespace dalnetix.Core.Values.Budget
{
    public class BudgetAssignmentWithRemainderVO : BudgetAssignmentVO
    {
        public decimal RemainingAmount { get; set; }
    }
}
