/*
 * Hashes text with unsalted SHA-512 over its UTF-8 bytes and returns Base64. Verify compares a
 * candidate against a stored hash through StringHelper.FixedTimeEquals, hashing the candidate
 * first when isHashed is false.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;


namespace Dalnetix.Security.Service
{
    public class CryptoProvider : ICryptoProvider
    {
        public string ComputeHash(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var sha = new SHA512Managed();
            var hashBytes = sha.ComputeHash(plainTextBytes);
            var hashValue = Convert.ToBase64String(hashBytes);

            return hashValue;
        }

        public bool Verify(string toBeVerified, string hash, bool isHashed = true)
        {
            if (!isHashed)
            {
                toBeVerified = ComputeHash(toBeVerified);
            }

            return StringHelper.FixedTimeEquals(toBeVerified, hash);
        }
    }
}
