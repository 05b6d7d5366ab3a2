using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Minimum stock of a product at a distributor for a validity period: the level that raises an
    /// alert and the amount needed to unlock it.
    /// </summary>
    public class WholeSalerStockMinVO : BaseVO
    {
        public ProductVO Product { get; set; }
        public DistributorVO Distributor { get; set; }
        public int Min { get; set; }
        public int AlertLevel { get; set; }
        public int MinToUnlock { get; set; }

        public WholeSalerStockMinVO() : base() { }
        public WholeSalerStockMinVO(Guid pId) : base(pId) { }
    }
}
