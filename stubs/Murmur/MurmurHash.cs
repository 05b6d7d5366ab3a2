// Stand-in for the murmurhash library's Murmur.MurmurHash factory (package not served).
namespace Murmur
{
    public static class MurmurHash
    {
        /// <summary>
        /// 32-bit MurmurHash3 with the given seed; managed and unmanaged variants give the same hash.
        /// </summary>
        public static Murmur32 Create32(uint seed = 0, bool managed = true)
        {
            return new Murmur32(seed);
        }
    }
}
