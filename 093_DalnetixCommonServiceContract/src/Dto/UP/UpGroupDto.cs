/*
 * A named, described group with sort order Sorder, a group type, an optional product group id and
 * its list of UpRightDto entries.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpGroupDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Sorder { get; set; }
        public DramerexTypeDto GroupType { get; set; }
        public Guid? ProductGroupId { get; set; }
        public IList<UpRightDto> Rights { get; set; }
    }
}
