/*
 * Simple person data plus a user id and a link id, both non-nullable and defaulting to Guid.Empty.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CooperativePersonDto : PersonSimpleDto
    {
        public Guid UserId { get; set; }
        public Guid LinkId { get; set; }
    }
}
