using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Stock of a product at a distributor on a date, with the amounts sent to, sold in and returned
    /// from the market.
    /// </summary>
    public class WholeSalerStockVO : BaseVO
    {
        public ProductVO Product { get; set; }
        public DistributorVO Distributor { get; set; }
        public DateTime Date { get; set; }
        public int Stock { get; set; }
        public int ToMarket { get; set; }
        public int InMarket { get; set; }
        public int OutMarket { get; set; }

        public WholeSalerStockVO() : base() { }
        public WholeSalerStockVO(Guid pId) : base(pId) { }
    }
}
