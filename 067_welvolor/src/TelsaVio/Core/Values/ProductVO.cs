/*
 * Describes a product as auto-properties: its codes, packaging, a price, dosage data, and links to
 * a brand, a manufacturer and several type objects. DisplayName and the nested comparer both use
 * ProductName, and BeTypeNumber is fixed at 600. Clone builds a new instance that clones the brand
 * and manufacturer and shares the other referenced objects.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelsaVio.Core.Values
{
	[Serializable()]
	[DataContract()]
	public class ProductVO : BaseVO
	{
		public ProductVO() : base(){	}

		public ProductVO(Guid pId)
		{
			Id = pId;
		}

		/// <summary>
		/// Sets only IdNo2, leaving Id and every other property at its default.
		/// </summary>
		public ProductVO(string pIdNo2)
		{
			IdNo2 = pIdNo2;
		}

		public override string DisplayName => ProductName;

		[DataMember()]
		public string ProductName { get; set; }

		public string No { get; set; }

		public string IdNo1 { get; set; }

        public string IdNo2 { get; set; }

		public string IdNo3 { get; set; }

		public ProductTypeVO Type { get; set; }

		public ProductBrandVO Brand { get; set; }

		public string SAP { get; set; }

		public string EAN { get; set; }

		public string SUKL { get; set; }

		public int Package { get; set; }

		public float DPH { get; set; }

		public int SalesDataId { get; set; }

		public int PiecesPerPkg { get; set; }

		public string Description { get; set; }

		public bool B2BActive { get; set; }

		/// <summary>
		/// Just for compatibility - returns current production price. Not in standard loader, populated only if this value is passed from database
		/// </summary>
		[Obsolete("Just for compatibility - returns current production price. Not in standard loader, populated only if this value is passed from database")]
		public decimal Price { get; set; }

		public string Dosage { get; set; }
		public DosageFormTypeVO DosageForm { get; set; }
		public ContainerTypeVO ContainerType { get; set; }

		public string DosageFormDetailed { get; set; }

		public ManufacturerVO Manufacturer { get; set; }

        /// <summary>
		/// ATC code
		/// </summary>
		public AtcCodeTypeVO AtcCode { get; set; }
        public ProductCategoryTypeVO ProductCategory { get; set; }
        public decimal? PackageStrengthInMg { get; set; }
        public string Link { get; set; }
        public string Units { get; set; }
        public byte DecimalsToValue { get; set; }
		public ProductVO Clone()
		{
			// Brand and Manufacturer are cloned and must be non-null. Brand.Clone in turn clones
			// its own Molecule and Manufacturer, so those must be set as well. Type, DosageForm,
			// AtcCode, ContainerType and ProductCategory are shared by reference rather than
			// cloned.
			return new ProductVO()
			{
				Id = this.Id,
				ProductName = this.ProductName,
				Brand = this.Brand.Clone(),
				Type = this.Type,
				No = this.No,
				IdNo1 = this.IdNo1,
				IdNo2 = this.IdNo2,
				IdNo3 = this.IdNo3,
				SAP = this.SAP,
				EAN = this.EAN,
				SUKL = this.SUKL,
				Package = this.Package,
				DPH = this.DPH,
				SalesDataId = this.SalesDataId,
				Description = this.Description,
				Dosage = this.Dosage,
				DosageForm = this.DosageForm,
				AtcCode = this.AtcCode,
				Manufacturer = this.Manufacturer.Clone(),
				DosageFormDetailed = DosageFormDetailed,
				ContainerType = this.ContainerType,
				B2BActive = this.B2BActive,
				PackageStrengthInMg = this.PackageStrengthInMg,
				PiecesPerPkg = this.PiecesPerPkg,
				ProductCategory = this.ProductCategory,
				Link = this.Link,
				Units = this.Units,
				DecimalsToValue = this.DecimalsToValue
			};
		}

		/// <summary>
		/// Fixed at 600 for products; the setter ignores assignments.
		/// </summary>
		public override int BeTypeNumber
		{
			get
			{
				return 600;

			}

			set { }

		}

		public class ProductVONameComparer : IComparer<ProductVO>
		{
			public int Compare(ProductVO x, ProductVO y)
			{
				// Uses culture-sensitive string comparison, so x.ProductName must be non-null. The
				// default constructor sets no name, so this also applies to new instances.
				return x.ProductName.CompareTo(y.ProductName);
			}
		}
	} 
} 
