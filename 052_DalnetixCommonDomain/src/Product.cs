/*
 * Product entity holding identifiers, packaging and dosage data, tax rate, brand, manufacturer and
 * typed classifications, with child lists of prices, batches and molecules. The constructors only
 * set the type number and, optionally, the Id. No list is initialised, so ProductPrices, Batches
 * and Molecules stay null on a new instance until they are assigned.
 */
using System;
using Dalnetix.Core.Domain;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   Product is a table for eriditp entities which represents a product.
    ///   Entity identifies by column - ENTKEY.
    ///   Product inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class Product : BaseObject
    {
        #region Constructors
        public Product()
        {
            BeTypeNumber = 600;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 600 is set here too.
        /// </summary>
        public Product(Guid id)
            : this()
        {
            // Id is assigned after the chained constructor has run, so both the type number and
            // the given id are set when this returns.
            Id = id;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Nullable, so an unset rate stays distinct from a rate of zero.
        /// </summary>
        public virtual decimal? Dph { get; set; }

        public virtual string Ean { get; set; }

        public virtual string Idno1 { get; set; }

        public virtual string Idno2 { get; set; }

        public virtual string Idno3 { get; set; }

        public virtual string Name { get; set; }

        public virtual string No { get; set; }

        /// <summary>
        /// Nullable counts: null means "not set", which is different from zero.
        /// </summary>
        public virtual int? Package { get; set; }

        public virtual int? PiecesInPkg { get; set; }

        public virtual decimal? PackageStrengthInMg { get; set; }

        public virtual int? Product5000 { get; set; }

        public virtual string Sap { get; set; }

        public virtual string Sku { get; set; }

        public virtual string Sukl { get; set; }

        public virtual Brand Brand { get; set; }

        public virtual DramerexType ProductType { get; set; }

        public virtual DramerexType ProductCategory { get; set; }

        public virtual string Description { get; set; }

        public virtual string Link { get; set; }

        public virtual string Units { get; set; }

        /// <summary>
        /// As a byte?, the value is limited to the range 0–255 when it is set.
        /// </summary>
        public virtual byte? DecimalsToValue { get; set; }

        public virtual bool? B2BActive { get; set; }

        /// <summary>
        /// ProductPrice, ProductBatch and ProductMolecule each hold their own Product reference.
        /// Nothing here keeps those references in sync with these lists.
        /// </summary>
        public virtual IList<ProductPrice> ProductPrices { get; set; }

        public virtual IList<ProductBatch> Batches { get; set; }

        public virtual IList<ProductMolecule> Molecules { get; set; }

        public virtual string DosageFormDetail { get; set; }

        public virtual DramerexType ContainerType { get; set; }

        public virtual DramerexType DosageForm { get; set; }
        public virtual Manufacturer Manufacturer { get; set; }

        #endregion
    }

}
