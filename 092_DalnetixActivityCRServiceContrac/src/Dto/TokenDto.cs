/*
 * Describes a shared-media token: its hash and server, who shared it and for which user, an
 * optional validity window, and media details. The media details match TokenMediaDto field for
 * field, except that TokenMediaDto adds IsValid.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class TokenDto
    {
        public string Hash { get; set; }

        public string ServerUrl { get; set; }

        /// <summary>
        /// SharedBy and User both use TokenUserDto, so the sender and the recipient are identified
        /// the same way.
        /// </summary>
        public TokenUserDto SharedBy { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public TokenUserDto User { get; set; }

        public Guid NativeKey { get; set; }

        public bool CanReShare { get; set; }

        public string Name { get; set; }

        public string InnerUrl { get; set; }

        public bool IsCompressed { get; set; }

        public bool IsSingleFile { get; set; }

        public int Version { get; set; }

        public bool IsEmbedded { get; set; }

        public bool IsEmail { get; set; }
    }
}
