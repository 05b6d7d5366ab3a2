using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// An error met while parsing a report file, with the row it was met on.
    /// </summary>
    public class ParseDataLog
    {
        public virtual int Id { get; set; }
        public virtual string Message { get; set; }
        public virtual DateTime Created { get; set; }
        public virtual int RowIndex { get; set; }
        public virtual string RowData { get; set; }
        public virtual ReportFile ReportFile { get; set; }
    }
}
