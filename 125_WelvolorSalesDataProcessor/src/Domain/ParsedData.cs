using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// One row read from a report file, with the product it was mapped to or the temporary product
    /// waiting for a mapping.
    /// </summary>
    public abstract class ParsedData
    {
        public virtual int Id { get; set; }
        public virtual ReportFile ReportFile { get; set; }
        public virtual int? DalnetixProductId { get; set; }
        public virtual TempProduct TempProduct { get; set; }
        public virtual TempInstitution TempInstitution { get; set; }
        public virtual DateTime Date { get; set; }
    }
}
