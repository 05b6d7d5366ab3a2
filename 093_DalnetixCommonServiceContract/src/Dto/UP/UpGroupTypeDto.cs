/*
 * An ordered key-name entry tied to a group by GroupId.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpGroupTypeDto : OrderedKeyNameDto
    {
        public Guid GroupId { get; set; }
    }
}
