using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// The total amount of one product in a report file.
    /// </summary>
    public class FileSummary
    {
        public virtual int Id { get; set; }
        public virtual string ProductCode { get; set; }
        public virtual string ProductName { get; set; }
        public virtual FileSummaryType SummaryType { get; set; }
        public virtual int Amount { get; set; }
        public virtual ReportFile ReportFile { get; set; }
    }
}
