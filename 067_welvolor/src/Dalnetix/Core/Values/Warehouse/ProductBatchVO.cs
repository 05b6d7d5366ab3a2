/*
 * Product batch value object with batch number, expiration and checkpoint dates, amount, SAP
 * number and price, whose equality combines Id and Price. GetDistinctAmount uses that equality to
 * compare two batch lists and returns the per-batch amount differences, writing the results into
 * the Amount of the input objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
    /// <summary>
    /// Windows Client
    /// </summary>
    public class ProductBatchVO : BaseVO
    {
        public ProductVO Product { get; set; }

		/// <summary>
		/// Sarza or Seria or nr
		/// </summary>
		public string Batch { get; set; }
		public DateTime? ExpirationDate { get; set; }


		public DateTime? CheckpointDate { get; set; }


		public int Amount { get; set; }
		public string SAPNumber { get; set; }
		public decimal Price { get; set; }

        public override string SyncName => "ProductBatch";

		public ProductBatchVO()
        {}

		public ProductBatchVO(Guid pId) : base(pId)
        {}


        /// <summary>
        /// Two batches with the same Id but different prices are not equal, so each price is
        /// handled as its own batch.
        /// </summary>
        public bool Equals(ProductBatchVO other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.Id, Id) && Equals(other.Price, Price);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(ProductBatchVO))
                return false;
            return Equals((ProductBatchVO) obj);
        }
        public override int GetHashCode()
        {
            return (base.GetHashCode() * 397) ^ Price.GetHashCode();
        }
        /// <summary>
        /// Returns source amount minus destination amount for matched batches, unmatched source
        /// batches as they are, and unmatched destination batches negated, dropping any zero.
        /// Example: source {A:10}, destination {A:4, B:3} gives A with 6 and B with -3.
        /// </summary>
        public static List<ProductBatchVO> GetDistinctAmount(IEnumerable<ProductBatchVO> source, IEnumerable<ProductBatchVO> destination)
        {
            var results = new List<ProductBatchVO>();
            foreach (var sourceBatch in source)
                foreach (var destBatch in destination)
                    if (destBatch.Equals(sourceBatch))
                    {
                        // Changes the source object itself, so the caller's source list holds the
                        // difference after the call.
                        sourceBatch.Amount -= destBatch.Amount;
                        results.Add(sourceBatch);
                        break;
                    }
            foreach (var sourceBatch in source)
                if (!destination.Any(destBatch => destBatch.Equals(sourceBatch)))
                    results.Add(sourceBatch);
            // This loop runs after the source loops, so negation only touches destination batches
            // that no source batch equals.
            foreach (var missingBatch in destination)
                if (!source.Any(sourceBatch => sourceBatch.Equals(missingBatch)))
                {
                    // Negated in place, so a destination-only batch of 3 becomes -3 in both the
                    // result and the caller's destination list.
                    missingBatch.Amount = -missingBatch.Amount;
                    results.Add(missingBatch);
                }
            // Removes batches whose amounts cancel, such as source 5 against destination 5, and
            // unmatched batches whose amount was already 0.
            return results.FindAll(b => b.Amount != 0);
        }
    }
}
