/*
 * Moves free pieces on distributor orders onto items that carry the distributor's rabat code,
 * which RabatCodes maps from the distributor id; OrderHandler and RabatCodes must be set before
 * ListOrdersForExport runs. An order with no distributor or no free pieces passes through
 * unchanged. An order whose distributor has no code is marked failed and left out of the result.
 * If no item has a positive amount, every item is turned into a free item in place; otherwise the
 * free pieces are copied into a saved child order and zeroed on the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class SplitFreePieces : IOrderPreprocessor
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SplitFreePieces>();
        
        protected GenericOrderHandler OrderHandler { get; set; }
        
        protected Dictionary<Guid, string> RabatCodes { get; set; }
        

        public virtual IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            var result = new List<TransferOrderDto>();
            foreach (var o in orders)
            {
                if (!o.DistributorId.HasValue || !o.Items.Any(i => i.FreePieces > 0))
                {
                    result.Add(o);
                    continue;
                }

                if (!RabatCodes.ContainsKey(o.DistributorId.Value))
                {
                    Log.Error("There is missing rabat code for order id: '{0}' for distributor: '{1}'", o.Id,
                        o.DistributorId);
                    OrderHandler.PerformAction(o, ExportAction.FailedOrder, "Missing rabat code", false);
                    // The failed order is not added to the result, so it goes no further in the
                    // export.
                    continue;
                }

                var m = RabatCodes[o.DistributorId.Value];
                if (!o.Items.Any(i => i.Amount > 0))
                {
                    foreach (var i in o.Items)
                    {
                        SetFreeItem(i, m);
                    }

                    OrderHandler.SaveOrder(o, false);
                    result.Add(o);
                    continue;
                }

                var newOrder = GenericOrderHandler.Clone(o, false);
                newOrder.DistributorOrderNumber = null;
                newOrder.ParentOrderId = o.Id;
                foreach (var i in o.Items)
                {
                    if (i.FreePieces == 0)
                    {
                        continue;
                    }

                    // The copy is made before FreePieces is zeroed on the original, so it keeps
                    // the free quantity while SetFreeItem clears its amount and discount.
                    var newItem = GenericOrderHandler.Clone(i);
                    SetFreeItem(newItem, m);
                    newOrder.Items.Add(newItem);
                    i.FreePieces = 0;
                }
                newOrder = OrderHandler.SaveOrder(newOrder, false);
                result.Add(newOrder);
                OrderHandler.SaveOrder(o, false);
                result.Add(o);
            }

            return result;
        }
        
        private void SetFreeItem(TransferOrderItemDto item, string freeCode)
        {
            item.Amount = 0;
            item.SalesDiscountId = null;
            item.StoredDiscount = 0;
            item.DistributorActionCode = freeCode;
        }
    }
}
