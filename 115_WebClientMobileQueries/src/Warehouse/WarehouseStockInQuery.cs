/*
 * Import rows for one WarehouseId, with an Override flag that is false unless set.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WarehouseStockInQuery
    {
        public Guid WarehouseId { get; set; }
        public IList<ProductImportRowDto> Items { get; set; }
        public bool Override { get; set; }
    }
}
