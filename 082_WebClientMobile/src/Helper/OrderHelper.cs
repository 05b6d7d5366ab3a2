/*
 * Tracks recently seen transfer orders in the cache so repeats can be detected. Orders are grouped
 * in lists keyed by their hash and kept for 30 minutes. CheckIfExists searches the group for an
 * equal order, and Add appends the order unless an equal one is already there. Add changes the
 * list object it gets from the cache and does not store it again.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace WebClient.Mobile.Helper
{
    public class OrderHelper
    {
        public virtual ICacheService CacheService { get; set; }


        public bool CheckIfExists(TransferOrderDto order)
        {
            foreach (var o in GetFromCache(order))
            {
                if (o.Eq(order))
                {
                    return true;
                }
            }
            return false;
        }

        public List<TransferOrderDto> GetFromCache(TransferOrderDto order)
        {
            // Orders with the same Hash share one list; Eq then tells them apart inside it.
            string key = "order_" + order.Hash();
            List<TransferOrderDto> li = CacheService.Get<List<TransferOrderDto>>(key);
            if (li == null)
            {
                li = new List<TransferOrderDto>();
                // An empty list is stored when none exists, expiring 30 minutes from now.
                CacheService.Add(li, key, DateTimeOffset.Now.AddMinutes(30));
            }
            return li;
        }
        public void Add(TransferOrderDto dto)
        {
           
            List<TransferOrderDto> li = GetFromCache(dto);
            bool add = true;
            foreach (var o in li)
            {
                // The loop only sets a flag, so any equal entry prevents the append.
                if (o.Eq(dto))
                {
                    add = false;
                }
            }
            if (add)
            {
                li.Add(dto);
            }
        }


    }
}
