/*
 * Holds just a price amount and its validity range, with no product, type or currency attached.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class SimpleProductPriceDto
    {
        public System.DateTime ValidFrom { get; set; }
        public System.DateTime ValidTo { get; set; }
        public decimal Price { get; set; }
    }
}
