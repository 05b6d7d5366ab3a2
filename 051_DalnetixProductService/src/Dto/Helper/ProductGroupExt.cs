/*
 * Extension methods that map product groups, their items and their specializations to DTOs. A
 * group's items are mapped through the item method only when the caller asks for them.
 */
using System;
using System.Linq;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Product.Service.Dto.Helper
{
    public static class ProductGroupExt
    {
        /// <summary>
        /// Items is assigned only when loadItems is true and ProductGroupItems is not null; in
        /// every other case it keeps the value ProductGroupDto starts with.
        /// </summary>
        public static ProductGroupDto CreateDto(this Common.Domain.ProductGroup obj, bool loadItems = false)
        {
            ProductGroupDto result = new ProductGroupDto
            {
                Id = obj.Id,
                Name = obj.Name
            };

            if (loadItems)
            {
                if (obj.ProductGroupItems != null)
                {                    
                    result.Items = obj.ProductGroupItems.Select(x => CreateDto(x)).ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// The product is referenced by Id alone through the ProductDto(Guid) constructor. Missing
        /// validity bounds become DateTime.MinValue and DateTime.MaxValue, as they do for prices.
        /// </summary>
        public static ProductGroupItemDto CreateDto(this Common.Domain.ProductGroupItem obj)
        {
            ProductGroupItemDto result = new ProductGroupItemDto
            {
                Id = obj.Id,
                Weight = obj.Weight,
                Product = obj.Product == null ? null : new ProductDto(obj.Product.Id),
                ValidFrom = obj.ValidFrom.HasValue ? obj.ValidFrom.Value : DateTime.MinValue,
                ValidTo = obj.ValidTo.HasValue ? obj.ValidTo.Value : DateTime.MaxValue
            };
            return result;
        }

        /// <summary>
        /// Validity dates are copied unchanged, with no MinValue or MaxValue substitution, unlike
        /// group items.
        /// </summary>
        public static ProductGroupSpecializationDto CreateDto(this Common.Domain.ProductGroupSpecialization obj)
        {
            ProductGroupSpecializationDto result = new ProductGroupSpecializationDto
            {
                Id = obj.Id,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo
            };
            return result;
        }
    }
}
