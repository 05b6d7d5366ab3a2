using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductPrice is a table for eriditp entities which represents a price of product.
    ///   ProductPrice inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductPrice : BaseObject
    {
        #region Constructors
        public ProductPrice()
        {
            // Type number 606 marks each price row.
            BeTypeNumber = 606;
        }
        #endregion

        #region Properties

        public virtual Product Product { get; set; }

        public virtual GeoUnit GeoUnit { get; set; }

        public virtual DramerexType PriceType { get; set; }

        /// <summary>
        /// Stored as a plain amount; Currency, GeoUnit and PriceType give it meaning.
        /// </summary>
        public virtual decimal Price { get; set; }

        public virtual string Currency { get; set; }

        public virtual Manufacturer Manufacturer { get; set; }

        #endregion
    }
}
