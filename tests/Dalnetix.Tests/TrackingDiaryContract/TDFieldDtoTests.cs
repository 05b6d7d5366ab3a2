/*
 * Checks that a diary field counts as an expense amount only with both the ExpenseAmount attribute
 * and at least one expense type key, and that HasAttribute ignores surrounding spaces but not
 * letter case.
 */
using Dalnetix.TrackingDiary.Service.Contract.Dto;

namespace Dalnetix.Tests.TrackingDiaryContract;

public class TDFieldDtoTests
{
    [Fact]
    public void Field_is_an_expense_amount_only_with_the_attribute_and_expense_types()
    {
        var f = new TDFieldDto { Attributes = ["ExpenseAmount"], ExpenseTypeKeys = ["FUEL"] };
        Assert.True(f.IsUsedAsExpAmount);
        Assert.False(new TDFieldDto { Attributes = ["ExpenseAmount"], ExpenseTypeKeys = [] }.IsUsedAsExpAmount);
        Assert.False(new TDFieldDto { ExpenseTypeKeys = ["FUEL"] }.IsUsedAsExpAmount);
        Assert.True(new TDFieldDto { Attributes = [" ExpenseAmount "] }.HasAttribute("ExpenseAmount"));
        Assert.False(new TDFieldDto { Attributes = ["expenseamount"] }.HasAttribute("ExpenseAmount"));
    }
}
