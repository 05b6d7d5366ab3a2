/*
 * One dated amount with an optional sub-contract kind; the constructor requires a non-null amount,
 * so Value is null only if it is set afterwards.
 */
using System;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class AbsoluteValueDto
{
    #region Properties

    public DateTime Date { get; set; }

    public decimal? Value { get; set; }

    public SYTEVIASubContractDto.ContractType? Type { get; set; }

    #endregion
    #region Ctor

    public AbsoluteValueDto(DateTime date, decimal value, SYTEVIASubContractDto.ContractType? type)
    {
        Date = date;
        Value = value;
        Type = type;
    }

    #endregion
}
