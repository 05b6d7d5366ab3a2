/*
 * Copies a warehouse transaction item into a subclass that adds grid columns for batch and product
 * details. It also splits the signed Amount into separate income and expense columns.
 */
using TelsaVio.Core.Values;
using dalnetix.Core.Values.Warehouse;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	public class TransactionItemDisplay : WarehouseTransactionItemVO
	{
		public TransactionItemDisplay(WarehouseTransactionItemVO item)
		{
			// Only the properties listed here are copied, and any other base property keeps its
			// default. Reference values such as ProductBatch are shared with the source item.
			this.IdNo1 = item.IdNo1;
			this.IdNo2 = item.IdNo2;
			this.IdNo3 = item.IdNo3;
			this.Amount = item.Amount;
			this.Price = item.Price;
			this.ProductBatch = item.ProductBatch;
			this.ExpirationDate = item.ExpirationDate;
			this.WarehouseTransaction = item.WarehouseTransaction;
			this.SAPNumber = item.SAPNumber;
			this.TransactionItemNumber = item.TransactionItemNumber;
		}

		[DisplayNameLoc("whgrdBatchNo")]
		public string Batch
		{
			get { return ProductBatch.Batch; }
		}

		[DisplayNameLoc("whgrdProductName")]
		public string ProductName
		{
			get { return ProductBatch.Product.ProductName; }
		}

		[DisplayNameLoc("whgrdBrandName")]
		public string BrandName
		{
			get { return ProductBatch.Product.Brand.ProductBrandName; }
		}

		[DisplayNameLoc("whgrdProductTypeName")]
		public string ProductType
		{
			get { return ProductBatch.Product.Type.TypeName; }
		}

		[DisplayNameLoc("IncomeAmount")]
		public int? IncomeAmount
		{
			// A negative amount counts as income and is shown as a positive number. Amount -5
			// gives IncomeAmount 5 and ExpendAmount null, and Amount 0 leaves both columns null.
			get { return (Amount < 0) ? -Amount : null; }
		}

		[DisplayNameLoc("ExpendAmount")]
		public int? ExpendAmount
		{
			get { return (Amount > 0) ? Amount : null; }
		}

		[DisplayNameLoc("whgrdPackage")]
		public int Package
		{
			get { return ProductBatch.Product.Package; }
		}

		[DisplayNameLoc("whgrdDosage")]
		public string Dosage
		{
			get { return ProductBatch.Product.Dosage; }
		}

		[DisplayNameLoc("whgrdDosageForm")]
		public string DosageForm
		{
			get
			{
				if (ProductBatch.Product.DosageForm != null)
					return ProductBatch.Product.DosageForm.TypeName;

				return null;
			}
		}
	}
}
