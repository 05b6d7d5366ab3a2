/*
 * Price-discount rows read by the Cyrora CZ calculator, each scoped to one distributor,
 * institution code and template type key for a validity window.
 */
namespace Dalnetix.TransferOrder.Common
{
    using System;
    using System.Collections.Generic;

    public class CyroraCZProductPriceSettings
    {
        public IEnumerable<DiscountOnPriceByDistributorProductAndPharmacy> DiscountOnPriceByDistributorProductAndPharmacies { get; set; }
    }

    public class DiscountOnPriceByDistributorProductAndPharmacy
    {
        public Guid ProductId { get; set; }
        public Guid DistributorId { get; set; }
        public string InstitutionCode { get; set; }
        public decimal DiscountedPrice { get; set; }
        public decimal PercentageDiscount { get; set; }
        /// <summary>
        /// ValidFrom and ValidTo are both compared inclusively against the order date.
        /// </summary>
        public DateTime ValidFrom{ get; set; }
        public DateTime ValidTo{ get; set; }
        public string FSMTypeKey { get; set; }
    }
}
