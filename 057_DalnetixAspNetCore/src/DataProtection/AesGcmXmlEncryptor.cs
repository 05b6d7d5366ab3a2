using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.DataProtection.XmlEncryption;

namespace Dalnetix.AspNetCore.DataProtection
{
    /// <summary>
    /// Encrypts Data Protection key ring elements with AES-GCM under a 32-byte key, produced and consumed by this project's own
    /// encryptor/decryptor pair; the key ring is internal and never shared with
    /// another ecosystem, so no cross-framework compatibility is needed.
    /// </summary>
    public sealed class AesGcmXmlEncryptor : IXmlEncryptor
    {
        private const int NonceSize = 12;   // 96-bit GCM nonce
        private const int TagSize = 16;     // 128-bit GCM tag

        private readonly byte[] _key;

        public AesGcmXmlEncryptor(byte[] key)
        {
            _key = key;
        }

        /// <summary>
        /// Payload layout is nonce (12 bytes), ciphertext (same length as the plaintext), then tag
        /// (16 bytes), all Base64 in one value element.
        /// </summary>
        public EncryptedXmlInfo Encrypt(XElement plaintextElement)
        {
            var plaintext = Encoding.UTF8.GetBytes(
                plaintextElement.ToString(SaveOptions.DisableFormatting));

            var payload = new byte[NonceSize + plaintext.Length + TagSize];
            var nonce = payload.AsSpan(0, NonceSize);
            // A fresh random nonce every call, so one key is never used twice with the same nonce.
            RandomNumberGenerator.Fill(nonce);

            using var aesGcm = new AesGcm(_key, TagSize);
            aesGcm.Encrypt(nonce,
                plaintext,
                payload.AsSpan(NonceSize, plaintext.Length),
                payload.AsSpan(NonceSize + plaintext.Length, TagSize));

            var encryptedElement = new XElement("encryptedKey",
                new XAttribute("version", "1"),
                new XElement("value", Convert.ToBase64String(payload)));

            // Names the decryptor type so the framework builds it when reading the ring.
            return new EncryptedXmlInfo(encryptedElement, typeof(AesGcmXmlDecryptor));
        }
    }
}
