/*
 * Links a product to a molecule with a decimal mass and an optional volume, each paired with a
 * unit string. It reports the fixed SyncName "ProductMolecule" and can copy itself.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class ProductMoleculeVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "ProductMolecule";
            }
        }

        public decimal Mass { get; set; }
        public string MassUnit { get; set; }
        public Decimal? Volume { get; set; }
        public string VolumeUnit { get; set; }
        public string Idno1 { get; set; }

        public MoleculeVO Molecule { get; set; }
        public ProductVO Product { get; set; }

        /// <summary>
        /// Molecule and Product are copied through their own Clone methods and must be non-null.
        /// Mass, Volume and the unit strings are copied as values, and a null Volume stays null.
        /// </summary>
        public ProductMoleculeVO Clone()
        {
            ProductMoleculeVO lProductMolecule = new ProductMoleculeVO();
            lProductMolecule.Id = this.Id;
            lProductMolecule.Idno1 = this.Idno1;
            lProductMolecule.Molecule = this.Molecule.Clone();
            lProductMolecule.Product = this.Product.Clone();

            lProductMolecule.Mass = this.Mass;
            lProductMolecule.MassUnit = this.MassUnit;
            lProductMolecule.Volume = this.Volume;
            lProductMolecule.VolumeUnit = this.VolumeUnit;

            return lProductMolecule;
        }


    }
}
