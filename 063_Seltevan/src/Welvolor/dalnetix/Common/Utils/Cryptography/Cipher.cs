/*
 * Text encryption and hashing helpers. EncodeText turns a string into UTF-16 bytes, DES-encrypts
 * them with the key and IV from the two static fields, and returns Base64. DecodeText reverses
 * those steps, so the two must keep the same encoding, key and IV. The other members produce
 * digests: SHA-1 of text, SHA-512 of a file, a 64-bit multiplicative hash of a string, and a
 * Base64 user:password pair.
 */
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;

namespace welvolor.dalnetix.Common.Utils.Cryptography
{
    public static class Cipher
    {
        private static string key = "AQIDBAUGBwg=";
        private static string iv = "CAcGBQQDAgE=";

        private static byte[] Encode(byte[] buffer)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Key = Convert.FromBase64String(key);
            cryptoProvider.IV = Convert.FromBase64String(iv);

            ICryptoTransform encryptor = cryptoProvider.CreateEncryptor();
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    cs.Write(buffer, 0, buffer.Length);
                    cs.FlushFinalBlock();
                }
                if (ms.CanSeek)
                    ms.Seek(0, SeekOrigin.Begin);
                // ToArray still works after the CryptoStream has closed the MemoryStream.
                // FlushFinalBlock must run first so the padded last block is in the stream.
                return ms.ToArray();
            }
        }

        public static string EncodeText(string text)
        {
            return Convert.ToBase64String(Encode(Encoding.Unicode.GetBytes(text)));
        }

        private static byte[] Decode(byte[] buffer)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            cryptoProvider.Key = Convert.FromBase64String(key);
            cryptoProvider.IV = Convert.FromBase64String(iv);

            ICryptoTransform decryptor = cryptoProvider.CreateDecryptor();

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                {
                    cs.Write(buffer, 0, buffer.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }

        public static string DecodeText(string text)
        {
            // Text that isn't valid Base64 makes this throw FormatException.
            byte[] buf = Convert.FromBase64String(text);
            return Encoding.Unicode.GetString(Decode(buf));
        }
        
        private static byte[] ComputeHash(byte[] buffer)
        {
            SHA1Managed s = new SHA1Managed();
            return s.ComputeHash(buffer);
        }

        /// <summary>
        /// SHA-1 over the UTF-16 bytes gives 20 bytes, or 28 Base64 characters. The private
        /// ComputeHash is SHA-1, while the public one taking a file name is SHA-512.
        /// </summary>
        public static string ComputeHashText(string text)
        {
            return Convert.ToBase64String(ComputeHash(Encoding.Unicode.GetBytes(text)));
        }

        public static string CalculateKnutHash(string read)
        {
            ulong hash = 3074457345618258791ul;
            for (int i = 0; i < read.Length; i++)
            {
                // Each UTF-16 code unit is added before the multiply, and an empty string returns
                // the starting value.
                hash += read[i];
                hash *= 3074457345618258799ul;
            }
            // X2 sets a minimum of two hex digits, so a value with leading zero nibbles gives
            // fewer than 16 characters.
            return hash.ToString("X2");
        }
        
        public static byte[] ComputeHash(string filename)
        {
            // Streams the file instead of loading it whole and returns 64 bytes. File.OpenRead
            // throws if the file is missing.
            using (var sha512 = new SHA512CryptoServiceProvider())
            using (var inputStream = File.OpenRead(filename))
                return sha512.ComputeHash(inputStream);
        }

        // use base64 encoding to pass via a url
        public static string Btoa(string user, string password)
        {
            string authInfo = user + ":" + password;
            return Convert.ToBase64String(Encoding.GetEncoding(28591).GetBytes(authInfo));
        }
    }
}
