/*
 * A per-distributor sales record for a discount item: integer Sales, a decimal volume and a G2N
 * discount amount.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountItemSaleDto : ObjectWithIdDto
    {
        public Guid DistributorId { get; set; }
        public int Sales { get; set; }
        public decimal Volume { get; set; }
        public decimal G2NDiscount { get; set; }
    }
}
