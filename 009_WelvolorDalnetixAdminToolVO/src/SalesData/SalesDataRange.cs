/*
 * Holds a DateFrom and DateTo pair. The parameterless constructor leaves both at
 * DateTime.MinValue, and neither constructor checks their order.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
public class SalesDataRange
{
    public SalesDataRange()
    {
    }

    public SalesDataRange(DateTime dateFrom, DateTime dateTo)
    {
        this.DateFrom = dateFrom;
        this.DateTo = dateTo;
    }

    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
}
