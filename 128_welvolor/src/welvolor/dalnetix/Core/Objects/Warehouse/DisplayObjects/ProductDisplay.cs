/*
 * Wraps a required product so a grid can show its name, brand, package, dosage and dosage form
 * under localized column names. The product stays reachable through the readonly Product field.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	[Serializable]
	public class ProductDisplay
	{
		public readonly ProductVO Product;

		public ProductDisplay(ProductVO product)
		{
			if (product == null)
				throw new ArgumentNullException("product");

			this.Product = product;
		}

		[DisplayNameLoc("whgrdProductName")]
		public string ProductName
		{
			get { return Product.ProductName; }
		}

		[DisplayNameLoc("whgrdBrandName")]
		public string BrandName
		{
			get { return Product.Brand.ProductBrandName; }
		}

		[DisplayNameLoc("whgrdPackage")]
		public int Package
		{
			get { return Product.Package; }
		}

		[DisplayNameLoc("whgrdDosage")]
		public string Dosage
		{
			get { return Product.Dosage; }
		}

		[DisplayNameLoc("whgrdDosageForm")]
		public string DosageForm
		{
			get
			{
				// The dosage form is optional, and a missing one shows as null instead of
				// throwing.
				if (Product.DosageForm != null)
					return Product.DosageForm.TypeName;

				return null;
			}
		}
	}
}
