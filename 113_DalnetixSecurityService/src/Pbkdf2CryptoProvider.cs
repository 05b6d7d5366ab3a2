/*
 * Hashes and verifies passwords with PBKDF2 and a pepper appended to the input, storing version,
 * salt and derived key in one Base64 string. ComputeHash always writes version 2 with SHA-512.
 * Verify decodes that layout, rejects wrong lengths and newer versions, and re-derives the key
 * with the stored salt.
 */
using System;
using System.Security.Cryptography;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Serilog;

namespace Dalnetix.Security.Service
{
    public class Pbkdf2CryptoProvider : ICryptoProvider
    {
        private const byte Version = 2;
        private const string Pepper = "<PEPPER_PLACEHOLDER>";
        private const int SaltSize = 16; // 128 bit
        private const int IterationCount = 50000;
        private const int SubkeyLength = 64; // 512 bit

        public string ComputeHash(string plainText)
        {
            // Null, empty or whitespace input throws instead of producing a hash.
            if (string.IsNullOrWhiteSpace(plainText))
            {
                throw new ArgumentNullException(nameof(plainText));
            }

            plainText += Pepper;
            byte[] salt;
            byte[] subkey;
            // ReSharper disable once AssignNullToNotNullAttribute
            using (var generator = new Rfc2898DeriveBytes(plainText, SaltSize, IterationCount, HashAlgorithmName.SHA512))
            {
                salt = generator.Salt;
                subkey = generator.GetBytes(SubkeyLength);
            }

            // The layout is 1 version byte, 16 salt bytes and 64 subkey bytes, 81 bytes in all,
            // which Base64 encodes as 108 characters.
            var result = new byte[1 + SaltSize + SubkeyLength];
            result[0] = Version;
            Buffer.BlockCopy(salt, 0, result, 1, SaltSize);
            Buffer.BlockCopy(subkey, 0, result, 1 + SaltSize, SubkeyLength);

            return Convert.ToBase64String(result);
        }

        public bool Verify(string toBeVerified, string hash, bool isHashed = true)
        {
            if (string.IsNullOrWhiteSpace(toBeVerified))
            {
                throw new ArgumentNullException(nameof(toBeVerified));
            }

            if (string.IsNullOrWhiteSpace(hash))
            {
                return false;
            }

            // With isHashed true, both arguments are taken as finished hashes and compared as
            // strings, with no key derivation.
            if (isHashed)
            {
                return StringHelper.FixedTimeEquals(toBeVerified, hash);
            }

            // Invalid Base64 throws FormatException here instead of returning false.
            var decodedHash = Convert.FromBase64String(hash);
            if (decodedHash.Length != 1 + SaltSize + SubkeyLength)
            {
                return false;
            }

            if (decodedHash[0] > Version)
            {
                return false;
            }

            var salt = new byte[SaltSize];
            Buffer.BlockCopy(decodedHash, 1, salt, 0, SaltSize);
            var bytes = new byte[SubkeyLength];
            Buffer.BlockCopy(decodedHash, 1 + SaltSize, bytes, 0, SubkeyLength);

            byte[] bytes2;
            // Version bytes below 2 mark hashes derived with SHA-1, so those stored hashes are
            // re-derived with SHA-1 at the same iteration count.
            var algorithm = decodedHash[0] < Version ? HashAlgorithmName.SHA1 : HashAlgorithmName.SHA512;
            // ReSharper disable once AssignNullToNotNullAttribute
            using (var generator = new Rfc2898DeriveBytes(toBeVerified + Pepper, salt, IterationCount, algorithm))
            {
                bytes2 = generator.GetBytes(SubkeyLength);
            }

            return StringHelper.FixedTimeEquals(bytes, bytes2);
        }
    }
}
