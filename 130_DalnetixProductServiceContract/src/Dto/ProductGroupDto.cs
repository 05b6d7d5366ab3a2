/*
 * Names a product group and its items; Clone copies it shallowly but gives the copy a new empty
 * Items list, so no items carry over.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductGroupDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        public IList<ProductGroupItemDto> Items { get; set; }

        public object Clone()
        {
            var returnItem = base.MemberwiseClone() as ProductGroupDto;

            returnItem.Items = new List<ProductGroupItemDto>();

            return returnItem;
        }
    }
}
