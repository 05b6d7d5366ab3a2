using System;
using System.Security.Cryptography;
using System.Text;

namespace Dalnetix.AspNetCore.DataProtection
{
    /// <summary>
    /// Holds the app's Data Protection key ring AES-GCM key. Registered as a
    /// singleton so its decryptor can be resolved from the ServiceProvider.
    /// </summary>
    public sealed class DataProtectionSecret
    {
        public DataProtectionSecret(byte[] key)
        {
            Key = key;
        }

        public byte[] Key { get; }

        /// <summary>
        /// Builds the secret from a hex master key, deriving a key per app name
        /// via HKDF so one shared master key still yields a distinct key per app.
        /// </summary>
        public static DataProtectionSecret FromHex(string hex, string appName)
        {
            // Throws InvalidOperationException when the text is not valid hex or not exactly 32
            // bytes.
            byte[] master;
            try
            {
                master = Convert.FromHexString(hex!.Trim());
            }
            catch (FormatException e)
            {
                throw new InvalidOperationException(
                    "DataProtection:Key must be 64 hex characters (32 bytes).", e);
            }

            if (master.Length != 32)
            {
                throw new InvalidOperationException(
                    "DataProtection:Key must be 64 hex characters (32 bytes).");
            }

            // The app name goes into the HKDF info, so changing it or its casing gives a different
            // key and makes the stored ring unreadable.
            var key = HKDF.DeriveKey(HashAlgorithmName.SHA256, master, outputLength: 32,
                info: Encoding.UTF8.GetBytes("dalnetix-dataprotection:" + appName));
            return new DataProtectionSecret(key);
        }
    }
}
