/*
 * Holds a value, a return percentage and the calendar quarter of a date. One constructor stores
 * given figures; the other computes the percentage from a state sub-contract against the preceding
 * state or the initial value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class EvaluationDto
{
    #region Properties

    public decimal? Value { get; set; }

    public decimal? Percentage { get; set; }

    public QuarterDto Quater { get; }

    #endregion
    #region Ctor

    public EvaluationDto(decimal? value, decimal? percentage, DateTime date)
    {
        Value = value;
        Percentage = percentage;
        Quater = new QuarterDto(date);
    }

    public EvaluationDto(SYTEVIASubContractDto stateContract, DateTime date, decimal initValue,
        List<SYTEVIASubContractDto> subContracts)
    {
        Value = stateContract.Value;
        // The base is the latest State entry strictly before date; with none, the window starts at
        // DateTime.MinValue and initValue stands in as the base amount.
        var lastState = subContracts
            .Where(x => x.Date < date && x.Type == SYTEVIASubContractDto.ContractType.State)
            .OrderBy(x => x.Date)
            .LastOrDefault();
        var nominator = Value +
                        subContracts
                            .Where(x => x.Date <= date && x.Date > (lastState?.Date ?? DateTime.MinValue))
                            .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Withdraw)
                            .Sum(c => c.Value);
        // Top-ups on the statement day itself are left out, because they cannot yet appear in the
        // state value; they count in the following period instead.
        var denominator = (lastState?.Value ?? initValue) + subContracts
            .Where(x => x.Date < date && x.Date >= (lastState?.Date ?? DateTime.MinValue))
            .Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add)
            .Sum(c => c.Value);
        // Example: base state 1000, top-up 200, withdrawal 50 and current state 1300 give (1350 /
        // 1200 - 1) * 100 = 12.5; a zero denominator throws DivideByZeroException.
        Percentage = (nominator / denominator - 1) * 100;
        Quater = new QuarterDto(date);
    }

    #endregion
}
