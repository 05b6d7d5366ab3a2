using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Order summary with summed piece counts per product.
    /// </summary>
    public class OrderBasicInfoDto
    {
        public string OrderNumber { get; set; }
        public DateTime ChangeDate { get; set; }
        
        /// <summary>
        /// ProductId: Value (sum of pieces in order)
        /// </summary>
        public Dictionary<Guid, Decimal> ProductCounts { get; set; }
    }
}
