/*
 * Maps tags and the address and user tag links to DTOs; both link mappers reuse CreateTagDto for
 * their nested tag.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class TagExt
    {
        public static TagDto CreateTagDto(this Tag obj)
        {
            return new TagDto
            {
                Id = obj.Id,
                Name = obj.Name,
                SeeAll = obj.SeeAll
            };
        }

        /// <summary>
        /// Because the tag mapper is reached through ?., a link without a tag gets a null Tag
        /// instead of an exception; the user link is handled the same way and also copies its
        /// validity window.
        /// </summary>
        public static AddressTagDto CreateDto(this AddressTag obj)
        {
            return new AddressTagDto
            {
                Id = obj.Id,
                Tag = obj.Tag?.CreateTagDto(),
                AddressId = obj.AddressId
            };
        }

        public static UserTagDto CreateDto(this UserTag obj)
        {
            return new UserTagDto
            {
                Id = obj.Id,
                Tag = obj.Tag?.CreateTagDto(),
                UserId = obj.UserId,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo
            };
        }
    }
}
