/*
 * Moves items whose products belong to the ProductGroupId group into an order in state
 * TargetStateId, where the group's products are those valid on today's date. An order with none of
 * these products passes through unchanged. An order made only of them gets the target state, is
 * saved and is left out of the result. A mixed order has those items moved to a saved child order
 * in the target state, and the remaining original is saved and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class SplitProducts : IOrderPreprocessor
    {
        public GenericOrderHandler OrderHandler { get; set; }
        public Guid ProductGroupId { get; set; }
        public Guid TargetStateId { get; set; }

        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            if (orders == null)
            {
                // A null input yields null, not an empty list.
                return null;
            }

            var products = ProductGroups.ET[ProductGroupId].Items
                .IsDateValidInclusive(_ => DateTime.Today, i => i.ValidFrom, i => i.ValidTo)
                .Select(i => i.Product.Id).ToList();

            var result = new List<TransferOrderDto>();
            foreach (var o in orders)
            {
                if (!o.Items.Any(i => products.Contains(i.ProductId)))
                {
                    result.Add(o);
                }
                else if (o.Items.All(o => products.Contains(o.ProductId)))
                {
                    o.State = new DramerexTypeDto(TargetStateId);
                    OrderHandler.SaveOrder(o, false);
                }
                else
                {
                    var newOrder = GenericOrderHandler.Clone(o, false);
                    newOrder.DistributorOrderNumber = null;
                    newOrder.ParentOrderId = o.Id;
                    newOrder.State = new DramerexTypeDto(TargetStateId);
                    // ToList snapshots the matching items first, because removing from o.Items
                    // while enumerating it directly would break the enumeration.
                    foreach (var i in o.Items.Where(i => products.Contains(i.ProductId)).ToList())
                    {
                        o.Items.Remove(i);
                        newOrder.Items.Add(i);
                    }

                    OrderHandler.SaveOrder(newOrder, false);
                    OrderHandler.SaveOrder(o, false);
                    result.Add(o);   
                }
            }

            return result;
        }
    }
}
