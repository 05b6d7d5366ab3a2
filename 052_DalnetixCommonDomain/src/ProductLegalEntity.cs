using System;
using Dalnetix.Core.Domain;
using Dalnetix.ActivityCR.Service.Contract;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductLegalEntity is a table for eriditp entities which specify legal entity for product.
    ///   ProductLegalEntity inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductLegalEntity : BaseObject
    {
        #region Constructors
        /// <summary>
        /// Type number 618; there is no Id constructor here.
        /// </summary>
        public ProductLegalEntity()
        {
            BeTypeNumber = 618;
        }
        #endregion

        #region Properties

        public virtual Product Product { get; set; }

        public virtual GeoUnit GeoUnit { get; set; }

        public virtual DramerexType LegalEntity { get; set; }

        /// <summary>
        /// Product SKU for this legal entity and GeoUnit, beside the product's own Sku.
        /// </summary>
        public virtual string LocalSku { get; set; }

        public virtual Manufacturer Supplier { get; set; }
        #endregion
    }
}
