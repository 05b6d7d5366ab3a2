/*
 * Identifies a token's sharer or recipient by email and a Guid key.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;

    public class TokenUserDto
    {
        public string Email { get; set; }

        public Guid NativeKey { get; set; }
    }
}
