/*
 * Spring validator that rejects an expense diary entry whose amount exceeds the remainder of any
 * budget covering it. Budget assignments for the diary owner at the period start are checked one
 * by one, and a single exceeded budget fails the whole check. If there are no assignments or no
 * budgets, the entry passes.
 */
using System;
using System.Linq;
using dalnetix.Core.Objects.Budget;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Validators;

public class EDBudgetValidator : BaseSimpleValidator
{
    protected override bool Validate(object validationContext)
    {
        if (validationContext is not EntryBO entry)
        {
            return false;
        }

        var budgetAssignments = BudgetAssignmentBO.listBudgetAssignmentWithRemainder(
            entry.Values.Diary.Owner,
            entry.Values.Diary.Period.DateStart,
            null,
            false);

        if (budgetAssignments == null || budgetAssignments.Count == 0)
        {
            return true;
        }

        var budgets = BudgetBO.list(true);
        if (budgets == null)
        {
            return true;
        }

        foreach (var budget in budgetAssignments)
        {
            // Swaps in the full budget from the list by id; when none matches, the budget becomes
            // null and the assignment is skipped.
            budget.Budget = budgets.FirstOrDefault(x => x.Id == budget.Budget.Id);

            if (budget.Budget?.EDItemsBudgeted != null)
            {
                // A budget item covers the entry when each of its cost center, expense type,
                // payment type and entry description is either unset, acting as a wildcard, or
                // equal to the entry's value.
                if (budget.Budget.EDItemsBudgeted.Any(x =>
                        (x.EDBudgetItem.CostCenter == null || x.EDBudgetItem.CostCenter.Id == entry.Values.CostCenter?.Id)
                        && (x.EDBudgetItem.ExpenseType == null || x.EDBudgetItem.ExpenseType.Id == entry.Values.Type?.Id)
                        && (x.EDBudgetItem.PaymentType == null || x.EDBudgetItem.PaymentType.Id == entry.Values.PaymentType?.Id)
                        && (x.EDBudgetItem.EntryDescription == null || x.EDBudgetItem.EntryDescription.Id == entry.Values.EntryDescription?.Id)))
                {
                    // For a saved entry, its stored expense in the budget period is added back to
                    // the remainder so the old amount is not weighed against the new one; e.g.
                    // remainder 100, stored 40, new amount 120 gives 140, and the entry passes.
                    if (!entry.Values.IsNew)
                    {
                        var expense = EntryBO.listBudgetedExpenses(
                            entry.Values.Diary.Owner,
                            budget.Budget,
                            budget.Period.ValidFrom,
                            budget.Period.ValidTo).FirstOrDefault(x => x.Id == entry.Values.Id);

                        if (expense != null)
                        {
                            budget.RemainingAmount += Convert.ToDecimal(expense.Amount);
                        }
                    }

                    if (entry.Values.Amount > Convert.ToDouble(budget.RemainingAmount))
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
}
