/*
 * Places one product in a group with a decimal weight and a ValidFrom to ValidTo date range, both
 * non-nullable here.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductGroupItemDto : ObjectWithIdDto
    {
        public ProductDto Product { get; set; }
        public decimal Weight { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }
}
