/*
 * Product keys as a WarehouseProductKeyDto list, with an optional targetid, transferDate and
 * srcWhId.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHGetProductDetailQuery
    {        
        public List<WarehouseProductKeyDto> prdkeys { get; set; }
        public Guid? targetid { get; set; }
        public DateTime? transferDate { get; set; }        
        public Guid? srcWhId { get; set; }
    }
}
