namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;

    /// <summary>
    /// Media side of a token. IsValid is computed for the reader, not stored.
    /// </summary>
    public class TokenMediaDto
    {
        public Guid NativeKey { get; set; }

        public bool CanReShare { get; set; }

        public string Name { get; set; }

        public string InnerUrl { get; set; }

        public bool IsCompressed { get; set; }

        public bool IsSingleFile { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Telling if the token is currently valid or not.
        /// </summary>
        public bool IsValid { get; set; }
    }
}
