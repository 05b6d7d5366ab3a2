/*
 * Supplies the product group enumeration table by returning
 * ProductSearchService.GetProductGroupList on each GetData call, with no caching of its own.
 */
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Product.Service.ET
{
    public class ProductGroupsDataAdapter : Dalnetix.EnumerationTables.IEnumerationDataAdapter<ProductGroupDto>
    {
        public Contract.IProductSearchService ProductSearchService { get; set; }

        public IEnumerable<ProductGroupDto> GetData()
        {
            return ProductSearchService.GetProductGroupList();
        }
    }
}
