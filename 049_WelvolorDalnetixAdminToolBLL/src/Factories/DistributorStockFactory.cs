/*
 * Converts core stock records into admin tool VOs, one method for distributor stock and one for
 * stock minimums. Both return null for a null input, keep the source Id, reduce the referenced
 * Product and Distributor objects to their Ids and copy the remaining scalar fields one to one.
 */
using Welvolor.Dalnetix.AdminTool.VO.DistributorStock;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class DistributorStockFactory
    {
        public static WholeSalerStockVO CreateWholeSalerStockVO(welvolor.dalnetix.Core.Values.WholeSalerStockVO proxy)
        {
            if (proxy == null)
                return null;

            WholeSalerStockVO vo = new WholeSalerStockVO(proxy.Id);

            // ProductId and DistributorId are only assigned when the reference exists; otherwise
            // they keep whatever the VO holds after construction.
            if (proxy.Product != null)
                vo.ProductId = proxy.Product.Id;
            if (proxy.Distributor != null)
                vo.DistributorId = proxy.Distributor.Id;

            vo.Date = proxy.Date;
            vo.Stock = proxy.Stock;
            vo.ToMarket = proxy.ToMarket;
            vo.InMarket = proxy.InMarket;
            vo.OutMarket = proxy.OutMarket;

            return vo;
        }

         public static WholeSalerStockMinVO CreateWholeSalerStockMinVO(welvolor.dalnetix.Core.Values.WholeSalerStockMinVO proxy)
        {
            if (proxy == null)
                return null;

            WholeSalerStockMinVO vo = new WholeSalerStockMinVO(proxy.Id);

            if (proxy.Product != null)
                vo.ProductId = proxy.Product.Id;
            if (proxy.Distributor!= null)
                vo.DistributorId = proxy.Distributor.Id;

            vo.Min = proxy.Min;
            vo.AlertLevel = proxy.AlertLevel;
            vo.MinToUnlock = proxy.MinToUnlock;
            vo.ValidFrom = proxy.ValidFrom;
            vo.ValidTo = proxy.ValidTo;

            return vo;
        }
    }
}
