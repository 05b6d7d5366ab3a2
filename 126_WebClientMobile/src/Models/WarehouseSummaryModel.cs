/*
 * Inventory items of one brand; this is not the MyWork WarehouseSummaryModel, which counts per
 * customer.
 */
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.Dto;
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class WarehouseSummaryModel
    {
        public IList<InventoryItemDto> Products { get; set; }
        public BrandDto Brand { get; set; }
    }
}
