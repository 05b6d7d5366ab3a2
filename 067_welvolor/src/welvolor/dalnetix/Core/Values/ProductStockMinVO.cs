/*
 * Stores a minimum stock level for a product as an int. The Guid constructor passes the Id to the
 * base class.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductStockMinVO : BaseVO
    {
        public ProductVO Product { get; set; }
        public int Min{ get; set; }

        public ProductStockMinVO()
        {
        }

        public ProductStockMinVO(Guid pId)
            : base(pId)
        {

        }
    }
}
