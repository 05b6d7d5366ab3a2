/*
 * A sales row read from a report file. On top of the product, date and file that ParsedData holds,
 * it keeps the distributor branch, the pharmacy's VDL, the units sold, the price and discount, the
 * place and product codes, nine free Info texts, and the batch with its expiry date.
 */
using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A sales row: units sold to a pharmacy (by its VDL) at a price.
    /// </summary>
    public class ParsedSales : ParsedData
    {
        public virtual DistributorBranch DistributorBranch { get; set; }
        public virtual int PharmacyVdl { get; set; }
        public virtual int Units { get; set; }
        /// <summary>
        /// Price and discount are nullable, so a row can be kept when either is missing.
        /// </summary>
        public virtual decimal? Price { get; set; }
        public virtual decimal? Discount { get; set; }
        public virtual string PlaceCode { get; set; }
        public virtual string ProductCode { get; set; }
        public virtual string Info1 { get; set; }
        public virtual string Info2 { get; set; }
        public virtual string Info3 { get; set; }
        public virtual string Info4 { get; set; }
        public virtual string Info5 { get; set; }
        public virtual string Info6 { get; set; }
        public virtual string Info7 { get; set; }
        public virtual string Info8 { get; set; }
        public virtual string Info9 { get; set; }
        public virtual string Batch { get; set; }
        public virtual DateTime? ExpiryDate { get; set; }
        public virtual string Ico { get; set; }
    }
}
