/*
 * Splits each transfer order so that items whose sales discounts fall into different split types
 * end up in separate orders. GetSplitType maps an item's discount to its discount type, or to
 * Guid.Empty when the item has no discount or its type is not in the configured list, and
 * GetDiscountType answers from a cached id-to-type dictionary. ListOrdersForExport groups the
 * items by that key and keeps whichever group comes first on the original order. Each further
 * group becomes a cloned child order that is saved through the handler and returned with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Serilog;


namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class SplitBySalesDiscountType : IOrderPreprocessor
    {
        private readonly IDao<SalesDiscount> _discountDao;
        private readonly GenericOrderHandler _orderHandler;
        private readonly List<Guid> _typesToSplit;
        private readonly ICacheService _cache;

        public SplitBySalesDiscountType(IDao<SalesDiscount> discountDao, GenericOrderHandler orderHandler, ICacheService cache, List<Guid> typesToSplit)
        {
            _discountDao = discountDao;
            _orderHandler = orderHandler;
            _typesToSplit = typesToSplit;
            _cache = cache;
        }

        private Guid GetDiscountType(Guid salesDiscountId)
        {
            // The whole id-to-type map is shared through the cache service under this one key, so
            // the DAO listing runs only when the cache has no entry for it.
            const string cacheKey = "SplitBySalesDiscountType_DiscountType";
            var discountTypes = _cache.Get<Dictionary<Guid, Guid>>(cacheKey);
            if (discountTypes == null)
            {
                discountTypes = _discountDao.List(true)
                    .ToDictionary(d => d.Id, d => d.Type.Id);
                // Mapping the empty id to the empty type lets a lookup of Guid.Empty succeed from
                // the cache without a DAO call.
                discountTypes.Add(Guid.Empty, Guid.Empty);
                _cache.Add(discountTypes, cacheKey);
                
            }

            // An id that is not in the cached dictionary (an inactive or newer discount) is read
            // from the DAO; an unknown id resolves to the empty type.
            return discountTypes.TryGetValue(salesDiscountId, out var type) ? type : _discountDao.Find(salesDiscountId)?.Type.Id ?? Guid.Empty;
        }

        private Guid GetSplitType(Guid? salesDiscountId)
        {
            if (!salesDiscountId.HasValue)
            {
                return Guid.Empty;
            }

            var type = GetDiscountType(salesDiscountId.Value);
            // A null list means every discount type splits. Otherwise a type outside the list
            // joins the no-discount group: with the list [A], items with types A, B and none form
            // two groups, A and Empty.
            return _typesToSplit == null || _typesToSplit.Contains(type) ? type : Guid.Empty;
        }

        public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            var result = new List<TransferOrderDto>();
            foreach (var o in orders)
            {
                var groupedItems = o.Items
                    .GroupBy(i => GetSplitType(i.SalesDiscountId))
                    .ToDictionary(g => g.Key, g => g.ToList());
                // An order with no items, or with all its items under one key, has nothing to
                // split and passes through unchanged.
                if (groupedItems.Count < 2)
                {
                    result.Add(o);
                    continue;
                }

                var original = true;
                foreach (var t in groupedItems.Keys)
                {
                    if (original)
                    {
                        o.Items = groupedItems[t];
                        original = false;
                        result.Add(o);
                        continue;
                    }

                    var newOrder = GenericOrderHandler.Clone(o, false);
                    newOrder.DistributorOrderNumber = null;
                    newOrder.Items = groupedItems[t];
                    newOrder.ParentOrderId = o.Id;
                    newOrder = _orderHandler.SaveOrder(newOrder, false);
                    result.Add(newOrder);
                }
            }

            return result;
        }
    }
}
