/*
 * Hashes text as SHA-512 over its UTF-8 bytes, Base64-encoded to 88 characters. VerifyHash
 * recomputes that hash and compares the two strings exactly, so a null stored value yields false.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace welvolor.dalnetix.Common.Utils.Cryptography
{
    public class PasswordHasher
    {
        public static string ComputeHash(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            SHA512Managed hasher = new SHA512Managed();
            return Convert.ToBase64String(hasher.ComputeHash(plainTextBytes));
        }

        public static bool VerifyHash(string plainText, String hashValue)
        {
            string newHash = ComputeHash(plainText);

            return hashValue == newHash;
        }
    }
}
