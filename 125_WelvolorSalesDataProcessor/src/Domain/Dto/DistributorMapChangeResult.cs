using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// A distributor whose pharmacy codes were remapped after files of the period were processed.
    /// </summary>
    public class DistributorMapChangeResult
    {
        public string DistributorName { get; set; }
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }
    }
}
