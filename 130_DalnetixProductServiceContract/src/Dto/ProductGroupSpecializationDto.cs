/*
 * Ties a product group to a specialization for a date range whose ends are nullable, so either
 * bound may be null.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductGroupSpecializationDto : ObjectWithIdDto
    {
        public ProductGroupDto ProductGroup { get; set; }
        public OrderedKeyNameWithExtIdDto Specialization { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
