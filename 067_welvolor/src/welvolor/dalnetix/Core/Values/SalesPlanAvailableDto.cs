/*
 * Pairs a SalesDataPlanType with a From–To date range and a period type. It has no behaviour of
 * its own.
 */
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using System;

namespace welvolor.dalnetix.Core.Values
{
    public class SalesPlanAvailableDto
    {
        public SalesDataPlanType PlanType { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public PeriodTypeVO PeriodType { get; set; }
    }
}
