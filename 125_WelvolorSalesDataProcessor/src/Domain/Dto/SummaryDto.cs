using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// The amount of a product this period, in the previous one and on average over a year.
    /// </summary>
    public class SummaryDto
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Distributor { get; set; }
        public string DistributorBranch { get; set; }
        public int ActualValue { get; set; }
        public int PreviousValue { get; set; }
        public double YearAverage { get; set; }
    }
}
