/*
 * Records a product's stock quantity as an int. The Guid constructor passes the Id to the base
 * class.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductStockVO : BaseVO
	{
		public ProductVO Product { get; set; }
		public int Stock { get; set; }		

		public ProductStockVO()
		{ }

		public ProductStockVO(Guid pId)
			: base(pId)
		{

		}
	}
}
