/*
 * Byte-backed sales period kinds running from 0 to 7, each tagged with a DescriptionAttribute
 * string made of the enum name and the member name; System.ComponentModel reads these at runtime.
 */
using System.ComponentModel;

namespace Dalnetix.Common.Service.Contract.Dto.SalesData;

public enum SalesPeriodType : byte
{
    [Description("SalesPeriodType.NotSpecified")]
    NotSpecified = 0,
    [Description("SalesPeriodType.Week")]
    Week = 1,
    [Description("SalesPeriodType.Month")]
    Month = 2,
    [Description("SalesPeriodType.Quarter")]
    Quarter = 3,
    [Description("SalesPeriodType.Cycle")]
    Cycle = 4,
    [Description("SalesPeriodType.Year")]
    Year = 5,
    [Description("SalesPeriodType.Range")]
    Range = 6,
    [Description("SalesPeriodType.HalfMonth")]
    HalfMonth = 7
}
