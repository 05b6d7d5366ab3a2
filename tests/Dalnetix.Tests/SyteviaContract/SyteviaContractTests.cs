/*
 * Checks sub-contract evaluation, the required state keys per contract type, and sums on grouped
 * contracts.
 */
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Sub = Dalnetix.SYTEVIA.Service.Contract.Dto.SYTEVIASubContractDto;

namespace Dalnetix.Tests.SyteviaContract;

public class SyteviaContractTests
{
    /// <summary>
    /// Every sub-contract falls in one fixed month, on the given day.
    /// </summary>
    private static Sub C(Sub.ContractType type, decimal value, int day) => new() { Type = type, Value = value, Date = new DateTime(2024, 5, day) };

    [Fact]
    public void Return_counts_withdrawals_and_top_ups_since_the_last_earlier_state()
    {
        var state = C(Sub.ContractType.State, 110, 20);
        var subs = new List<Sub> { C(Sub.ContractType.State, 100, 1), C(Sub.ContractType.Add, 20, 5), C(Sub.ContractType.Withdraw, 10, 20), state };

        // The base is the earlier state plus top-ups minus withdrawals since it: 100 + 20 - 10 =
        // 110, equal to the new state 110, so the return is 0%. The withdrawal on the statement
        // day counts, and the initial value 50 is unused.
        var e = new EvaluationDto(state, state.Date, 50, subs);
        Assert.Equal(0m, e.Percentage);
        // Quarters compare by the date: month 4 shares a quarter with the statement month 5, month
        // 7 does not.
        Assert.Equal(new EvaluationDto(1, 1, new DateTime(2024, 4, 1)).Quater, e.Quater);
        Assert.NotEqual(new EvaluationDto(1, 1, new DateTime(2024, 7, 1)).Quater, e.Quater);

        // no earlier state: the initial value is the base; a top-up on the statement day is left out
        var first = C(Sub.ContractType.State, 120, 20);
        // With no earlier state the initial value 100 is the base, and the top-up of 30 on the
        // statement day is skipped: (120 - 100) / 100 = 20%.
        Assert.Equal(20m, new EvaluationDto(first, first.Date, 100, [C(Sub.ContractType.Add, 30, 20), first]).Percentage);
    }

    [Fact]
    public void A_top_up_on_a_statement_day_counts_in_the_following_period()
    {
        var state = C(Sub.ContractType.State, 150, 20);
        var subs = new List<Sub> { C(Sub.ContractType.State, 100, 1), C(Sub.ContractType.Add, 50, 1), state };

        // The top-up of 50 on the earlier statement's day counts in the period that follows, so
        // the base is 100 + 50 = 150 and the return is 0%.
        Assert.Equal(0m, new EvaluationDto(state, state.Date, 100, subs).Percentage);
    }

    [Fact]
    public void Required_states_depend_on_the_contract_type()
    {
        // GetRequiredStateKeys accepts both contract type enums, and a type with no required
        // states throws ArgumentOutOfRangeException.
        Assert.Equal([SyteviaConstants.InvesticniAktivniStateKey, SyteviaConstants.InvesticniZmenaUdajuStateKey], SyteviaConstants.GetRequiredStateKeys(ContractType.Gold));
        Assert.Contains("VYPLACENO", SyteviaConstants.GetRequiredStateKeys(Sub.ContractType.Withdraw));
        Assert.Throws<ArgumentOutOfRangeException>(() => SyteviaConstants.GetRequiredStateKeys(ContractType.Profile_Public_Documents));
    }

    [Fact]
    public void Grouped_contract_sums_values_and_takes_the_first_known_currency()
    {
        var g = new SYTEVIAGroupedContractDto { ContractType = ContractType.Basic };
        g.Contracts.Add(new SYTEVIAContractDto { Value = 10 });
        // Without any currency on its contracts, the group reports "CZK". Once a contract names
        // one, the first such currency is used; values are summed, and the name is the upper-case
        // type.
        Assert.Equal("CZK", g.Currency);
        g.Contracts.Add(new SYTEVIAContractDto { Value = 5, Currency = "EUR" });
        Assert.Equal((15m, "EUR", "BASIC"), (g.Value, g.Currency, g.ContractName));
    }
}
