using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// What an export of sales data did and found: rows exported, remapped distributors, the
    /// longest file periods and the files not processed successfully.
    /// </summary>
    public class ExportResult
    {
        public bool Skipped { get; set; }
        public int RowsExported { get; set; }
        public List<DistributorMapChangeResult> DistributorMapChange { get; set; }
        public List<KeyValuePair<int, List<DateTime>>> PeriodLengths { get; set; }
        public List<KeyValuePair<DateTime, string>> NotSucceededFiles { get; set; }
    }
}
