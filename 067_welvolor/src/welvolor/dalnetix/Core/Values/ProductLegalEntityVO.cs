/*
 * Links a product to a legal entity within a geo unit, with a name, a local SKU and a supplier. It
 * reports the fixed SyncName "ProductLegalEntity" and can copy itself.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class ProductLegalEntityVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "ProductLegalEntity";
            }
        }

        public ProductVO Product { get; set; }
        public GeoUnitVO GeoUnit { get; set; }
        public LegalEntityVO LegalEntity { get; set; }
        public string Name { get; set; }
        public string LocalSKU { get; set; }
        public ManufacturerVO Supplier { get; set; }

        /// <summary>
        /// Copies GeoUnit, Product, LegalEntity and Supplier through their own Clone methods, so
        /// all four must be non-null. Id, Idno1, Name and LocalSKU are copied as values, and other
        /// inherited fields keep their defaults.
        /// </summary>
        public ProductLegalEntityVO Clone()
        {
            ProductLegalEntityVO lProductLE = new ProductLegalEntityVO();
            lProductLE.Id = this.Id;
            lProductLE.Idno1 = this.Idno1;
            lProductLE.GeoUnit = this.GeoUnit.Clone();
            lProductLE.Product = this.Product.Clone();
            lProductLE.LegalEntity = this.LegalEntity.Clone();
            lProductLE.Name = this.Name;
            lProductLE.LocalSKU = this.LocalSKU;
            lProductLE.Supplier = this.Supplier.Clone();

            return lProductLE;
        }

        public string Idno1 { get; set; }
    }
}
