using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// A discount row: the discount given to a pharmacy on an amount of a product.
    /// </summary>
    public class ParsedDiscount : ParsedData
    {
        public virtual int PharmacyVdl { get; set; }
        public virtual string PharmacyCode { get; set; }
        public virtual int Amount { get; set; }
        public virtual decimal? Discount { get; set; }
        public virtual string SheetName { get; set; }
    }
}
