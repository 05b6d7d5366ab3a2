/*
 * Ties a product to a geo unit under a local name, reports the fixed SyncName "ProductGeounit",
 * and can produce a copy of itself.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class ProductGeoUnitVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "ProductGeounit";
            }
        }

        public ProductVO Product { get; set; }
        public GeoUnitVO GeoUnit { get; set; }
        public string LocalName { get; set; }

        /// <summary>
        /// Copies Id, Idno1 and LocalName as values and copies GeoUnit and Product through their
        /// own Clone methods, so both must be non-null. Other inherited fields keep their defaults
        /// in the copy.
        /// </summary>
        public ProductGeoUnitVO Clone()
        {
            ProductGeoUnitVO lProductGU = new ProductGeoUnitVO();
            lProductGU.Id = this.Id;
            lProductGU.Idno1 = this.Idno1;
            lProductGU.GeoUnit = this.GeoUnit.Clone();
            lProductGU.Product = this.Product.Clone();
            lProductGU.LocalName = this.LocalName;

            return lProductGU;
        }

        public string Idno1 { get; set; }
    }
}
