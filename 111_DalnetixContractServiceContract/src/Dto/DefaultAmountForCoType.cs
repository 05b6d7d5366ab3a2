/*
 * Holds a default amount for one contract type key and an optional cost center, valid between
 * ValidFrom and ValidTo.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto;

public class DefaultAmountForCoType
{
    public string CoTypeKey { get; set; }
    public CostCenterDto? CostCenter { get; set; }

    public double Amount { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }
}
