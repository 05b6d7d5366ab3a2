using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A reporting period: the dates data are exported and checked for.
    /// </summary>
    public class Period
    {
        public virtual int Id { get; set; }
        public virtual DateTime DateFrom { get; set; }
        public virtual DateTime DateTo { get; set; }
    }
}
