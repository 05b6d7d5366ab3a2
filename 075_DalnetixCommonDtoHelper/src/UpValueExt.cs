/*
 * Maps UP rights, items, values and groups to DTOs. Value DTOs embed a full item DTO, and
 * CreateValueDto attaches an item to a loaded or empty value before mapping it. PopulateDto and
 * PopulateGroup instead write into a caller-supplied UpItemValueDto and return it, so one DTO can
 * start from CreateItemValueDto and gain value and group fields afterwards.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto.UP;
using System;
using System.Linq;

namespace Dalnetix.Common.Dto.Helper
{
    public static class UpValueExt
    {
        public static UpRightDto CreateDto(this UpRight right)
        {
            // Role and role group are optional and become null ids, while UpGroup and its
            // GroupType are read directly, so a right needs both loaded.
            return new UpRightDto()
            {
                Id = right.Id,
                RoleId = right.Role != null ? right.Role.Id : null,
                RoleGroupId = right.RoleGroup != null ? right.RoleGroup.Id : null,
                GroupId = right.UpGroup.Id,
                GroupTypeId = right.UpGroup.GroupType.Id,
                ReadRight = right.ReadRight,
                WriteRight = right.WriteRight,
                AccessSubordinates = right.AccessSubordinates,
                AccessAll = right.AccessAll,
                AccessOnlyMy = right.AccessOnlyMy
            };
        }

        public static UpItemDto CreateDto(this UpItem item)
        {
            // ListValues is stored as one pipe-separated string: "a|b" gives ["a","b"], and null
            // becomes "", which Split turns into a one-element list holding "", not an empty list.
            // Editable is true only when the group has at least one right with WriteRight; a
            // missing group or rights list counts as not editable.
            return new UpItemDto
            {
                Id = item.Id,
                Name = item.Name,
                Key = item.Key,
                Order = item.Sorder,
                TypeKey = UpItemDto.MapEnum(item.Type.Key),
                ListValues = (item.ListValues ?? "").Split('|').ToList(),
                DefaultValue = item.DefaultValue,
                Editable = item.Group != null && item.Group.Rights != null && item.Group.Rights.Any(x => x.WriteRight)
            };
        }

        /// <summary>
        /// Gives the same item fields as CreateDto but puts the item id in ItemId and omits default
        /// value and editability, so Id stays free for PopulateDto.
        /// </summary>
        public static UpItemValueDto CreateItemValueDto(this UpItem item)
        {
            return new UpItemValueDto
            {
                ItemId = item.Id,
                Name = item.Name,
                Key = item.Key,
                Order = item.Sorder,
                TypeKey = UpItemDto.MapEnum(item.Type.Key),
                ListValues = (item.ListValues ?? "").Split('|').ToList()
            };
        }

        /// <summary>
        /// Unlike the UpValueBase overload, this one also copies EventId; Data goes to BinaryId,
        /// and Item is mapped unconditionally, so it must be set.
        /// </summary>
        public static UpValueDto CreateDto(this UpValue value)
        {
            return new UpValueDto
            {
                Id = value.Id,
                EventId = value.EventId,
                OwnerId = value.Owner?.Id,
                Value = value.Value,
                BinaryId = value.Data,
                Item = value.Item.CreateDto()
            };
        }

        public static UpValueDto CreateDto(this UpValueBase value)
        {
            return new UpValueDto
            {
                Id = value.Id,
                OwnerId = value.Owner?.Id,
                Value = value.Value,
                BinaryId = value.Data,
                Item = value.Item.CreateDto(),
            };
        }

        /// <summary>
        /// Overwrites Id, OwnerId and Value on the given DTO and carries EventId over as
        /// RelatedObject, which the UpValueBase overload below omits.
        /// </summary>
        public static UpItemValueDto PopulateDto(this UpValue value, UpItemValueDto dto)
        {
            dto.Id = value.Id;
            dto.RelatedObject = value.EventId;
            dto.OwnerId = value.Owner?.Id;
            dto.Value = value.Value;
            return dto;
        }

        public static UpItemValueDto PopulateDto(this UpValueBase value, UpItemValueDto dto)
        {
            dto.Id = value.Id;
            dto.OwnerId = value.Owner?.Id;
            dto.Value = value.Value;
            return dto;
        }

        public static UpValueDto CreateValueDto(this UpItem item, bool loadvalue = true)
        {
            // With loadvalue true, only the first entry of Values is used; a null or empty list,
            // or loadvalue false, gives a new UpValue.
            var value = loadvalue ? (item.Values == null || item.Values.Count == 0 ? new UpValue() : item.Values[0]) : new UpValue();
            // The CreateDto call below reads value.Item, so the item is set here; for a loaded
            // value this replaces its Item reference on the stored entry.
            value.Item = item; //we nned to keep reference to separate controls. extjs do not support kind of extended class

            return value.CreateDto();
        }

        public static UpGroupTypeDto CreateGroupTypeDto(this UpGroup obj)
        {
            return new UpGroupTypeDto
            {
                GroupId = obj.Id,
                Key = obj.GroupType.Key,
                Name = obj.GroupType.Name
            };
        }

        /// <summary>
        /// Sets GroupId and overwrites the DTO's Key and Name with the group type's, replacing any
        /// item key and name written earlier.
        /// </summary>
        public static UpItemValueDto PopulateGroup(this UpItemValueDto dto, UpItem item)
        {
            var @group = item.Group;
            dto.GroupId = @group.Id;
            dto.Key = @group.GroupType.Key;
            dto.Name = @group.GroupType.Name;
            return dto;
        }

        public static UpGroupDto CreateDto(this UpGroup obj)
        {
            return new UpGroupDto()
            {
                Id = obj.Id,
                Name = obj.Name,
                Description = obj.Description,
                ProductGroupId = obj.ProductGroup != null ? obj.ProductGroup.Id : null,
                GroupType = obj.GroupType.CreateDto()
            };
        }

        public static EdUpValueDto CreateDto(this EdUpValue obj)
        {
            return new EdUpValueDto
            {
                Id = obj.Id,
                OwnerId = obj.Owner?.Id,
                Value = obj.Value,
                Item = obj.Item.CreateDto(),
                EdEntry = obj.Entry
            };
        }
    }
}
