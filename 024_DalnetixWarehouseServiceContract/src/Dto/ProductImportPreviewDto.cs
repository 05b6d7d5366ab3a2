/*
 * Holds the per-row results of a product import; Rows starts as an empty list.
 */
using System.Collections.Generic;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class ProductImportPreviewDto
    {
        public IList<ProductImportRowDto> Rows { get; set; } = new List<ProductImportRowDto>();
    }
}
