/*
 * Ordered key-name DTO for a DF group type, adding a GroupId Guid.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFGroupTypeDto : OrderedKeyNameDto
    {
        public DFGroupTypeDto()
        {

        }

        public Guid GroupId { get; set; }
    }
}
