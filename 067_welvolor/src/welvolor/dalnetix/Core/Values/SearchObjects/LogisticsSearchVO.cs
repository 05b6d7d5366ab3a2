/*
 * Holds the criteria for a logistics search: warehouses, products, how to group each, a date range
 * and a set of data columns. DataColumnFlag values are bit flags and can be combined, so InMarket
 * plus Stock is 17.
 */
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values.SearchObjects
{
	public class LogisticsSearchVO
	{
		[Flags]
		public enum DataColumnFlag
		{
			None = 0,
			InMarket = 1,
			ToMarket = 2,
			Resale = 4,
			Redistribute = 8,
			Stock = 16
		}

		public enum ProductGrouping
		{
			None,
			Product,
			Brand
		}

		public enum SearchType
		{
			Basic,
			WeekStock,
			GoodsOnRoad
		}

		public List<DistributorVO> Warehouses { get; set; }

		public List<ProductVO> Products { get; set; }

		public ProductGrouping ProductGroupBy { get; set; }

		public SalesDataWarehouseGrouping WarehouseGroupBy { get; set; }

		public DateTime DateFrom { get; set; }

		public DateTime DateTo { get; set; }

		public DataColumnFlag DataColumns { get; set; }
	}
}
