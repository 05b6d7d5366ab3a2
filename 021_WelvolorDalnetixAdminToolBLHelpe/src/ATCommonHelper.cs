using System;

namespace Welvolor.Dalnetix.AdminTool.BLHelper
{
    /// <summary>
    /// Helpers shared by the admin tool's business objects.
    /// </summary>
    public static class ATCommonHelper
    {
        /// <summary>
        /// The id with every bit flipped. Applying it twice gives the original id back, so an id
        /// derived from a product id (a B2B custom price) leads back to that product.
        /// </summary>
        public static Guid getInverseGuid(Guid id)
        {
            byte[] bytes = id.ToByteArray();
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)~bytes[i];
            }
            return new Guid(bytes);
        }
    }
}
