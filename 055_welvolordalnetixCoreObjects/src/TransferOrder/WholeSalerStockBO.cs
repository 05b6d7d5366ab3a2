/*
 * Static entry points for wholesaler stock snapshots that pass each call straight to the
 * WholeSalerStockDO singleton. They list snapshots, save one product's stock for a distributor on
 * a date, and clear a distributor's snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public static class WholeSalerStockBO
    {
        /// <summary>
        /// All filters are optional and are forwarded unchanged, nulls included; WholeSalerStockDO
        /// decides what a null filter means.
        /// </summary>
        public static IEnumerable<WholeSalerStockVO> ListDateDescendingOrder(Guid? distributorId = null, Guid? productId = null, Guid? productType = null, DateTime? from = null, DateTime? to = null)
        {
            return WholeSalerStockDO.Instance.ListDateDescendingOrder(distributorId, productId, productType, from, to);
        }

        public static void SaveSingleSnap(DateTime date, Guid productId, Guid distributorId, Int32 stock)
        {
            WholeSalerStockDO.Instance.SaveSingleSnap(date, productId, distributorId, stock);
        }

        public static void ClearSnap(Guid distributorId)
        {
            WholeSalerStockDO.Instance.ClearSnap(distributorId);
        }
    }
}
