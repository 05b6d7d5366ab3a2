/*
 * Key-name items with a sort order, one built on the external-id base and one on the plain id
 * base, with variants that add a validity range or a description.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class OrderedKeyNameWithExtIdDto : ObjectWithExtIdDto, ILocalizableDto
    {
        public virtual string Key { get; set; }
        public virtual string Name { get; set; }
        public virtual int Sorder { get; set; }

        /// <summary>
        /// Returns a shallow copy with the new name and leaves this item unchanged; the copy keeps
        /// the same Id, so it compares equal to the original, and it shares the original's
        /// PropertyChanged subscribers.
        /// </summary>
        public virtual object WithLocalizedName(string name)
        {
            OrderedKeyNameWithExtIdDto dto = (OrderedKeyNameWithExtIdDto)this.MemberwiseClone();
            dto.Name = name;
            return dto;
        }
    }

    public class OrderedKeyNameDto : ObjectWithIdDto, ILocalizableDto
    {
        public OrderedKeyNameDto() { }

        public OrderedKeyNameDto(Guid id)
        {
            this.Id = id;
        }
        public virtual string Key { get; set; }
        public virtual string Name { get; set; }
        public virtual int Sorder { get; set; }

        public virtual object WithLocalizedName(string name)
        {
            OrderedKeyNameDto dto = (OrderedKeyNameDto)this.MemberwiseClone();
            dto.Name = name;
            return dto;
        }
    }

    public class OrderedKeyNameWithValidityDto : OrderedKeyNameDto
    {
        public virtual DateTime? ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
    }

    public class OrderedKeyNameWithMetaDto : OrderedKeyNameDto
    {
        public virtual string Description { get; set; }
    }

}
