/*
 * Describes a product brand with a name, a number, three identifiers, a type, a molecule, a
 * manufacturer and a MyBrand flag. DisplayName and the nested comparer both use the brand name.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelsaVio.Core.Values
{
	public class ProductBrandVO : BaseVO
	{
		private ProductBrandTypeVO _type;
		private string _name = "";
		private string _no = "";
		private string _idNo1 = "";
		private string _idNo2 = "";
		private string _idNo3 = "";

		public ProductBrandVO() : base()
		{
		}

		/// <summary>
		/// Unlike the sibling value objects, this constructor passes the id to the base constructor
		/// instead of assigning Id afterwards.
		/// </summary>
		public ProductBrandVO(Guid pId) : base(pId)
		{
		}


        public class ProductBrandVONameComparer : IComparer<ProductBrandVO>
        {
            public int Compare(ProductBrandVO x, ProductBrandVO y)
            {
                // Uses culture-sensitive string comparison; x.ProductBrandName must be non-null.
                return x.ProductBrandName.CompareTo(y.ProductBrandName);
            }
        }

		public override string DisplayName => _name;

		public string No
		{
			get { return _no; }
			set { _no = value; }
		}

		public string ProductBrandName
		{
			get { return _name; }
			set { _name = value; }
		}

		public string IdNo1
		{
			get { return _idNo1; }
			set { _idNo1 = value; }
		}

		public string IdNo2
		{
			get { return _idNo2; }
			set { _idNo2 = value; }
		}

		public string IdNo3
		{
			get { return _idNo3; }
			set { _idNo3 = value; }
		}

		public ProductBrandTypeVO Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public MoleculeVO Molecule { get; set; }

		public ManufacturerVO Manufacturer { get; set; }

		public bool MyBrand { get; set; }

		public ProductBrandVO Clone()
		{
			// Molecule and Manufacturer are cloned, so both must be non-null or the call throws
			// NullReferenceException. Type is shared by reference. ProductVO.Clone reaches this
			// method through Brand.Clone.
			return new ProductBrandVO()
			{
				Id = this.Id,
				ProductBrandName = this.ProductBrandName,
				Type = this.Type,
				IdNo1 = this.IdNo1,
				IdNo2 = this.IdNo2,
				IdNo3 = this.IdNo3,
				Molecule = this.Molecule.Clone(),
				Manufacturer= this.Manufacturer.Clone(),
				MyBrand = this.MyBrand
			};
		}
	} 
} 
