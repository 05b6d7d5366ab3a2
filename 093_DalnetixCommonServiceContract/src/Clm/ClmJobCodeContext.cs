using System;

namespace Dalnetix.Common.Service.Contract.Clm
{
    /// <summary>
    /// Everything CLM knows about the presentation that the pattern token
    /// resolver needs to expand {AREA}, {MARKET}, {SEQ:n}, etc.
    /// </summary>
    public sealed class ClmJobCodeContext
    {
        /// <summary>
        /// Set at construction only; the record is immutable after that.
        /// </summary>
        public Guid PresentationId { get; init; }
        public string? Market { get; init; }
        public string? Product { get; init; }
        /// <summary>Running counter within the same product/market combo.</summary>
        public int Sequence { get; init; }
        /// <summary>
        /// Defaults to local time when the object is created, not when the tokens are expanded; set
        /// it explicitly for repeatable output.
        /// </summary>
        public DateTime Now { get; init; } = DateTime.Now;
        /// <summary>DFGroup.JobNoPattern value, or null to skip.</summary>
        public string? Pattern { get; init; }
    }
}
