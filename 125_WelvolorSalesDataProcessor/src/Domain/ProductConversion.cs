using System;

namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// Maps a distributor product code or name to a Dalnetix product, valid until ValidTo.
    /// </summary>
    public class ProductConversion
    {
        public virtual int Id { get; set; }
        public virtual string Name { get; set; }
        public virtual string Code { get; set; }
        public virtual string ModifiedActor { get; set; }
        public virtual DateTime? ModifiedDate { get; set; }
        public virtual int ProductDalnetixId { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual Distributor Distributor { get; set; }
    }
}
