/*
 * A stored item value. It inherits the item definition and adds the item id, the value as a
 * string, an optional related object and owner, the group as id and object, and an optional
 * validity range.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpItemValueDto : UpItemDto
    {
        public virtual System.Guid ItemId { get; set; }
        public virtual string Value { get; set; }
        public virtual System.Nullable<System.Guid> RelatedObject { get; set; }
        public Guid GroupId { get; set; }
        public UpGroupDto Group { get; set; }

        public virtual System.Nullable<System.DateTime> ValidFrom { get; set; }
        public virtual System.Nullable<System.DateTime> ValidTo { get; set; }

        public System.Nullable<System.Guid> OwnerId { get; set; }
    }
}
