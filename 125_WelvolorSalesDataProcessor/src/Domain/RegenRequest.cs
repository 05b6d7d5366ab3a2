using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A request to process the data of a period again: when it was asked for, processed and
    /// acknowledged.
    /// </summary>
    public class RegenRequest
    {
        public virtual int Id { get; set; }
        public virtual DateTime DateRequested { get; set; }
        public virtual DateTime? DateProcessed { get; set; }
        public virtual DateTime? DateAcknowledged { get; set; }
        public virtual DateTime? RequestFrom { get; set; }
        public virtual DateTime? RequestTo { get; set; }
    }
}
