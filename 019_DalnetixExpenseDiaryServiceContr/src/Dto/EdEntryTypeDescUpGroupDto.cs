/*
 * A named group of UP items bound to one entry type and, when DescriptionId is set, to one
 * description of that type.
 */
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdEntryTypeDescUpGroupDto : ObjectWithIdDto
    {
        public virtual string GroupName { get; set; }
        public virtual IList<UpItemDto> UpItems { get; set; }
        public virtual Guid EntryTypeId { get; set; }
        public virtual Guid? DescriptionId { get; set; }
    }
}
