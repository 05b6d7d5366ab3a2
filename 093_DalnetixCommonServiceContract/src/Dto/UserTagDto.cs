/*
 * Assigns a TagDto to a user, with ordering and validity fields.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class UserTagDto : OrderedKeyNameWithValidityDto
    {
        public TagDto Tag { get; set; }

        public Guid UserId { get; set; }
    }
}
