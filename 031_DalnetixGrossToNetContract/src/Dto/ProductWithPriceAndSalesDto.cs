/*
 * Gives one product's price and its whole-number sales count over an optional ValidFrom–ValidTo
 * window.
 */
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class ProductWithPriceAndSalesDto
    {
        public Guid ProductId { get; set; }

        public decimal Price { get; set; }

        public int Sales { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }
    }
}
