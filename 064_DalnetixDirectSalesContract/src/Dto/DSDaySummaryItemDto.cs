/*
 * Carries one product's sold amount within a product group's day summary.
 */
using System;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DSDaySummaryItemDto
    {
        public string ProductName { get; set; }
        public Guid ProductId { get; set; }
        public int Amount { get; set; }
    }
}
