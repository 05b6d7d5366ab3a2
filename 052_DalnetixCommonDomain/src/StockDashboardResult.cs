/*
 * Flat row pairing a distributor and a product with a date and a stock count, with no base class
 * or constructor.
 */
using System;

namespace Dalnetix.Common.Domain
{
    public class StockDashboardResult
    {
        public virtual Guid Id { get; set; }
        public virtual Guid DistributorId { get; set; }
        public virtual string DistributorName { get; set; }
        public virtual string DistributorKey { get; set; }
        public virtual Guid ProductId { get; set; }
        public virtual string ProductName { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual int Stock { get; set; }

        /// <summary>
        /// ChangeDate, like ExpiryDate below, is nullable, so a row may carry neither.
        /// </summary>
        public virtual DateTime? ChangeDate { get; set; }

        public virtual string Batch { get; set; }

        public virtual DateTime? ExpiryDate { get; set; }
    }
}
