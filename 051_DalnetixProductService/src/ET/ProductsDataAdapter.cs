/*
 * Supplies the product enumeration table by returning ProductSearchService.GetProductList(false)
 * on each GetData call, with no caching of its own.
 */
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Product.Service.ET
{
    public class ProductsDataAdapter : Dalnetix.EnumerationTables.IEnumerationDataAdapter<ProductDto>
    {
        public Contract.IProductSearchService ProductSearchService { get; set; }

        public IEnumerable<ProductDto> GetData()
        {
            return ProductSearchService.GetProductList(false);
        }
    }
}
