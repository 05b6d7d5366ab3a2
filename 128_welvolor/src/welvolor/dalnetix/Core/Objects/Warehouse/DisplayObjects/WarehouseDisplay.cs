/*
 * Wraps a warehouse business object together with a materialized list of batch display rows.
 * Setting ProductBatches rewrites the warehouse's batches from the wrapped batches.
 * GetWarehouseList instead writes back new batches that carry each row's TransferAmount.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using dalnetix.Core.Objects.Warehouse;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects
{
	public class WarehouseDisplay
	{
		public WarehouseBO Warehouse { get; private set; }

		private List<ProductBatchDisplay> _productBatches;

		public WarehouseDisplay(WarehouseBO warehouse)
		{
			if (warehouse == null)
				throw new ArgumentNullException("warehouse");

			this.Warehouse = warehouse;
			// ToList keeps one set of row objects, so TransferAmount edits survive later reads of
			// ProductBatches.
			_productBatches = ProductBatchDisplay.GetDisplayList(warehouse.ProductBatches).ToList();
		}

		public string WarehouseName
		{
			get { return this.Warehouse.WarehouseName; }
		}

		public List<ProductBatchDisplay> ProductBatches
		{
			get
			{
				return _productBatches;
			}
			set
			{
				_productBatches = value;
				// Assigning null leaves this list null but gives the warehouse an empty batch
				// list.
				this.Warehouse.ProductBatches = (value == null)
					? new List<global::dalnetix.Core.Values.Warehouse.ProductBatchVO>()
					:  ProductBatchDisplay.GetBatchList(value).ToList();
			}
		}

		public static IEnumerable<WarehouseDisplay> GetDisplayList(IEnumerable<WarehouseBO> warehouses)
		{
			// Deferred, so each enumeration creates new wrappers and rebuilds their row lists from
			// the warehouse.
			return warehouses.Select(wh => new WarehouseDisplay(wh));
		}

		public static List<WarehouseBO> GetWarehouseList(IEnumerable<WarehouseDisplay> displayList)
		{
			var result = new List<WarehouseBO>();
			
			foreach (var d in displayList)
			{
				// This mutates the wrapped warehouse. Its batches become copies whose Amount is
				// each row's TransferAmount.
				d.Warehouse.ProductBatches = ProductBatchDisplay.GetTransferBatchList(d._productBatches).ToList();
				result.Add(d.Warehouse);
			}

			return result;
		}
	}
}
