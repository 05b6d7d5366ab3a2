/*
 * Maps budget-related proxy objects into the admin tool's budget VOs, flattening each referenced
 * entity to its Id, plus a display name where one is needed. A budget is converted by passing each
 * budgeted item to CreateATBudgetItemRelationVO, which in turn calls CreateATBudgetItemVO for the
 * nested item, giving a three-level chain. Every method returns null for a null argument. The
 * assignment mapper is the only one that touches other state: it asks the ExpenseDiaryBO singleton
 * for the currency list when an assignment has no currency of its own.
 */
using dalnetix.Core.Values.Budget;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories;

public static class BudgetFactory
{
    public static VO.Budget.BudgetVO CreateATBudgetVO(dalnetix.Core.Values.Budget.BudgetVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetVO result = new VO.Budget.BudgetVO();
        result.Id = proxyObject.Id;
        result.Name = proxyObject.Name;
        result.ShowInAnnualSummary = proxyObject.ShowInAnnualSummary;
        result.ShowInBudgetTab = proxyObject.ShowInBudgetTab;

        // With no budgeted items the budget keeps whatever Items the constructor created;
        // otherwise each item is appended in source order.
        if (proxyObject.EDItemsBudgeted != null)
        {
            foreach (EDItemBudgetedVO proxyBudgetItem in proxyObject.EDItemsBudgeted)
            {
                // A null entry in the source list yields a null relation, which is still appended
                // to Items.
                VO.Budget.BudgetItemRelationVO relation = CreateATBudgetItemRelationVO(proxyBudgetItem);
                result.Items.Add(relation);
            }
        }
        
        return result;
    }

    public static VO.Budget.BudgetItemRelationVO CreateATBudgetItemRelationVO(EDItemBudgetedVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetItemRelationVO result = new VO.Budget.BudgetItemRelationVO();
        result.Id = proxyObject.Id;
        result.BudgetId = proxyObject.BudgetId;
        // The nested item goes through the same null check, so a relation without an EDBudgetItem
        // gets a null BudgetItem.
        result.BudgetItem = CreateATBudgetItemVO(proxyObject.EDBudgetItem);
        return result;
    }

    public static VO.Budget.BudgetItemVO CreateATBudgetItemVO(EDBudgetItemVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetItemVO result = new VO.Budget.BudgetItemVO();
        // Each reference is reduced to its Id only when present; a missing expense type, cost
        // center, payment type or description leaves the matching Id at its default.
        if (proxyObject.ExpenseType != null) result.ExpenseTypeId = proxyObject.ExpenseType.Id;
        if (proxyObject.CostCenter != null)
        {
            result.CostCenterId = proxyObject.CostCenter.Id;
            // The cost center also keeps its DisplayName so the item can be labelled without a
            // further lookup.
            result.CostCenterName = proxyObject.CostCenter.DisplayName;
        }

        if (proxyObject.PaymentType != null) result.PaymentTypeId = proxyObject.PaymentType.Id;
        if (proxyObject.EntryDescription != null) result.DescriptionId = proxyObject.EntryDescription.Id;
        return result;
    }

    public static VO.Budget.BudgetPeriodVO CreateATBudgetPeriodVO(BudgetPeriodVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetPeriodVO result = new VO.Budget.BudgetPeriodVO();
        result.Id = proxyObject.Id;
        result.Name = proxyObject.Name;
        result.DateValidFrom = proxyObject.ValidFrom;
        result.DateValidTo = proxyObject.ValidTo;
        result.AssignmentCount = proxyObject.AssignmentCount;
        return result;
    }

    public static VO.Budget.BudgetAssignmentVO CreateATBudgetAssignmentVO(BudgetAssignmentVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetAssignmentVO result = new VO.Budget.BudgetAssignmentVO();
        result.Id = proxyObject.Id;
        result.Amount = proxyObject.Amount;
        // A null or empty currency is replaced by the code of the currency flagged IsPrimaryToday
        // in ListCurrencies(true); a non-empty value such as "EUR" is kept as is.
        result.Currency = string.IsNullOrEmpty(proxyObject.Currency)
            ? Welvolor.Dalnetix.AdminTool.BLL.ExpenseDiary.ExpenseDiaryBO.Instance
                .ListCurrencies(true).Find(c => c.IsPrimaryToday).Code
            : proxyObject.Currency;
        // Budget, period and user become plain Ids; absent references leave those Ids unset.
        if (proxyObject.Budget != null) result.BudgetId = proxyObject.Budget.Id;
        if (proxyObject.Period != null) result.PeriodId = proxyObject.Period.Id;
        if (proxyObject.User != null) result.UserId = proxyObject.User.Id;
        return result;
    }

    public static VO.Budget.BudgetDescriptionVO CreateATBudgetDescriptionVO(EntryDescriptionVO proxyObject)
    {
        if (proxyObject == null) return null;
        VO.Budget.BudgetDescriptionVO result = new VO.Budget.BudgetDescriptionVO();
        result.Id = proxyObject.Id;
        // The entry description's Description text becomes Text, and its entry type becomes
        // ExpenseTypeId.
        result.Text = proxyObject.Description;
        if (proxyObject.EntryType != null) result.ExpenseTypeId = proxyObject.EntryType.Id;
        return result;
    }
}
