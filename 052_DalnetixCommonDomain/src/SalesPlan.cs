using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Planned sales amount of a product group for one institution, period, geo unit and user (table T0603_SALESPLAN).
    /// </summary>
    [Serializable]
    public class SalesPlan : BaseObject
    {
        public SalesPlan() { BeTypeNumber = 603; }

        public virtual int Amount { get; set; }
        public virtual decimal? Cost { get; set; }
        public virtual string Currency { get; set; }
        public virtual GeoUnit GeoUnit { get; set; }
        public virtual User User { get; set; }
        public virtual ProductGroup ProductGroup { get; set; }
        public virtual Period Period { get; set; }
        public virtual Institution Institution { get; set; }
        public virtual DramerexType Type { get; set; }
    }
}
