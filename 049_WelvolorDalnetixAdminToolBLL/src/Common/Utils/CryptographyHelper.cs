using System;
using System.Security.Cryptography;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.Common.Utils
{
    /// <summary>
    /// One-way hashing of the admin tool's local passwords.
    /// </summary>
    public static class CryptographyHelper
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, Base64 encoded. The hash has no salt, so the same text always
        /// gives the same hash and a login can compare hashes. Null gives null.
        /// </summary>
        public static string GetHashedText(string text)
        {
            if (text == null)
                return null;
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }
}
