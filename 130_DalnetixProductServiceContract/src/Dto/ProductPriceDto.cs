/*
 * Holds one price of a product for a price type, with an optional geo unit and manufacturer, a
 * currency and a validity range.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductPriceDto : OrderedKeyNameWithExtIdDto
    {
        public System.Guid PriceTypeId { get; set; }
        public Guid ProductId { get; set; }
        public Guid? GeoUnitId { get; set; }
        public Guid? ManufacturerId { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }

        /// <summary>
        /// Returns a MemberwiseClone; the fields declared here are all value types or strings.
        /// </summary>
        public ProductPriceDto DeepClone()
        {
            return base.MemberwiseClone() as ProductPriceDto;
        }
    }
}
