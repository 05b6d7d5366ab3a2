/*
 * Wraps a product batch so a grid can show its product, brand, batch, price and dates as flat
 * properties under localized column names. Most properties read straight through to the wrapped
 * batch. Amount writes back into that batch, while TransferAmount lives only on the wrapper.
 * GetTransferBatch and GetTransferBatchList build new batch objects whose amount is
 * TransferAmount, whereas GetBatchList returns the wrapped objects themselves.
 * UpdateTransferAmountFromTransaction merges transaction items into a display list, and equality
 * and hashing defer to the wrapped batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.Common.Utils;
using dalnetix.Core.Values.Warehouse;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	[Serializable]
	public class ProductBatchDisplay
	{
		/// <summary>
		/// Never null once constructed. It is the same object ProductBatch exposes, so changes made
		/// through Amount are seen by every holder of that reference.
		/// </summary>
		private readonly ProductBatchVO _productBatch;

		public ProductBatchVO ProductBatch
		{
			get { return _productBatch; }
		}

		public ProductBatchDisplay(ProductBatchVO productBatch)
		{
			if (productBatch == null)
				throw new ArgumentNullException("productBatch");

			_productBatch = productBatch;
		}

		[DisplayNameLoc("whgrdProductName")]
		public string ProductName
		{
			get { return _productBatch.Product.ProductName; }
		}

		[DisplayNameLoc("whgrdBrandName")]
		public string BrandName
		{
			get { return _productBatch.Product.Brand.ProductBrandName; }
		}

		[DisplayNameLoc("whgrdProductTypeName")]
		public string ProductType
		{
			get { return _productBatch.Product.Type.TypeName; }
		}

		[DisplayNameLoc("whgrdBatchNo")]
		public string Batch
		{
			get { return _productBatch.Batch; }
		}

		public string SAP
		{
			get
			{
				return _productBatch.Product.SAP;
			}
		}

		public string SUKL
		{
			get
			{
				return _productBatch.Product.SUKL;
			}
		}

		public string EAN
		{
			get
			{
				return _productBatch.Product.EAN;
			}
		}

		[DisplayNameLoc("whAmount")]
		public int Amount
		{
			get { return _productBatch.Amount; }
			// Writes into the wrapped batch itself, so the new value also shows through
			// ProductBatch and GetBatchList, and in every clone that shares the batch.
			set { _productBatch.Amount = value; }
		}

		[DisplayNameLoc("whPrice")]
		public decimal Price
		{
			get { return _productBatch.Price; }
		}

		[DisplayNameLoc("whgrdExpDate")]
		public DateTime? ExpirationDate
		{
			get { return _productBatch.ExpirationDate; }
		}

		[DisplayNameLoc("colDescription")]
		public string Description
		{
			get { return _productBatch.Product.Description; }
		}

		[DisplayNameLoc("whgrdAmountTransfer")]
		public int TransferAmount { get; set; }

		[DisplayNameLoc("whgrdSapNumber")]
		public string TransactionSAPNumber
		{
			get { return _productBatch.SAPNumber; }
		}

		[DisplayNameLoc("whgrdCheckpointDate")]
		public DateTime? CheckpointDate
		{
			get { return _productBatch.CheckpointDate; }
		}

		[DisplayNameLoc("whgrdPackage")]
		public int Package
		{
			get { return _productBatch.Product.Package; }
		}

		[DisplayNameLoc("whgrdDosage")]
		public string Dosage
		{
			get { return _productBatch.Product.Dosage; }
		}

		[DisplayNameLoc("whgrdDosageForm")]
		public string DosageForm
		{
			get
			{
				// The dosage form is optional. A missing one yields null instead of a dereference.
				if (_productBatch.Product.DosageForm != null)
					return _productBatch.Product.DosageForm.TypeName;

				return null;
			}
		}

		public ProductBatchVO GetTransferBatch()
		{
			// Copies the batch fields but replaces Amount with TransferAmount and shares the
			// Product reference. For example, a batch holding 50 with TransferAmount 10 yields a
			// batch with Amount 10 and the same Id.
			return new ProductBatchVO
			{
				Id = _productBatch.Id,
				Amount = this.TransferAmount,
				Batch = _productBatch.Batch,
				ExpirationDate = _productBatch.ExpirationDate,
				Product = _productBatch.Product,
				SAPNumber = _productBatch.SAPNumber,
				Price = _productBatch.Price,
				CheckpointDate = _productBatch.CheckpointDate
			};
		}

		public static IEnumerable<ProductBatchDisplay> GetDisplayList(IEnumerable<ProductBatchVO> batchList)
		{
			// A null input gives an empty list. Otherwise the Select is deferred, so each
			// enumeration creates fresh wrappers with TransferAmount 0 unless the caller
			// materializes the result, for example with ToList.
			return batchList != null
				? batchList.Select(batch => new ProductBatchDisplay(batch))
				: new List<ProductBatchDisplay>();
		}

		public static IEnumerable<ProductBatchVO> GetTransferBatchList(IEnumerable<ProductBatchDisplay> displayList)
		{
			return displayList != null
					? displayList.Select(batch => batch.GetTransferBatch())
				: new List<ProductBatchVO>();
		}

		public static IEnumerable<ProductBatchVO> GetBatchList(IEnumerable<ProductBatchDisplay> displayList)
		{
			return displayList != null
					? displayList.Select(batch => batch._productBatch)
				: new List<ProductBatchVO>();
		}

		public ProductBatchDisplay Clone()
		{
			// The clone shares the same wrapped batch and copies only TransferAmount. An Amount
			// change on the clone therefore also changes the original.
			return new ProductBatchDisplay(_productBatch) {TransferAmount = this.TransferAmount};
		}

		public static IEnumerable<ProductBatchDisplay> CloneList(IEnumerable<ProductBatchDisplay> origin)
		{
			return origin != null
					? origin.Select(batch => batch.Clone())
				: new List<ProductBatchDisplay>();
		}

		public static void UpdateTransferAmountFromTransaction(
			List<ProductBatchDisplay> sourceList,
			IEnumerable<WarehouseTransactionItemVO> transferItems,
			IEnumerable<ProductBatchVO> warehouseContent
		)
		{
			// For each item, an existing row that matches by ProductBatchVO.Equals gets its
			// TransferAmount overwritten. Otherwise a new row is appended. transferItems and
			// warehouseContent must not be null, and sourceList is mutated in place.
			foreach (var item in transferItems)
			{
				var itemBatch = item.ProductBatch;
				var foundInSource = sourceList.Find(b => b._productBatch.Equals(itemBatch));

				if (foundInSource != null)
				{
					foundInSource.TransferAmount = item.Amount;
				}
				else
				{
					// Prefers the matching entry from the warehouse content so the new row shows
					// the stock batch. If none matches, it falls back to the item's own batch.
					var foundInWarehouse = warehouseContent.FirstOrDefault(b => b.Equals(itemBatch));
					sourceList.Add(new ProductBatchDisplay(foundInWarehouse ?? itemBatch)
					{
						TransferAmount = item.Amount
					});
				}
			}
		}

		protected bool Equals(ProductBatchDisplay other)
		{
			// The static object.Equals handles null on either side before calling the batch's own
			// Equals.
			return Equals(_productBatch, other._productBatch);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requires the exact runtime type, so an instance of a derived type never equals a
			// base instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((ProductBatchDisplay)obj);
		}

		public override int GetHashCode()
		{
			// Matches Equals by hashing the wrapped batch. The 0 branch is unreachable because the
			// constructor rejects null.
			return _productBatch != null ? _productBatch.GetHashCode() : 0;
		}

		public bool IsEqual(ProductBatchVO batch)
		{
			return _productBatch.Equals(batch);
		}
	}
}
