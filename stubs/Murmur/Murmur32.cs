// Stand-in for the murmurhash library's Murmur.Murmur32 algorithm (package not served); hashes through HashDepot.
using System;

namespace Murmur
{
    public class Murmur32
    {
        private readonly uint _seed;

        public Murmur32(uint seed)
        {
            _seed = seed;
        }

        /// <summary>
        /// The 32-bit hash of the buffer as four little-endian bytes.
        /// </summary>
        public byte[] ComputeHash(byte[] buffer)
        {
            uint hash = HashDepot.MurmurHash3.Hash32(new ReadOnlySpan<byte>(buffer), _seed);
            return BitConverter.GetBytes(hash);
        }
    }
}
