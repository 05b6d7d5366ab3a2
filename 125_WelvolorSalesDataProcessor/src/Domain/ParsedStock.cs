using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A stock row: the stock of a product at a distributor branch or pharmacy, with its moves.
    /// </summary>
    public class ParsedStock : ParsedData
    {
        public virtual int? ToMarket { get; set; }
        public virtual int? InMarket { get; set; }
        public virtual int? OutMarket { get; set; }
        public virtual int? Stock { get; set; }
        public virtual Guid? PharmacyId { get; set; }
        public virtual string Batch { get; set; }
        public virtual DateTime? ExpiryDate { get; set; }
        public virtual DistributorBranch DistributorBranch { get; set; }
    }
}
