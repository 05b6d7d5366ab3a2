/*
 * Holds one duplicate hit: institution text, address text and its nullable validity dates.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

public class FindDicDuplicateResult
{
    public string Institution { get; set; }
    public string Address { get; set; }
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
}
