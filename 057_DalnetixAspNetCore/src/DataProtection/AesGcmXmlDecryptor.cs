using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.DataProtection.XmlEncryption;
using Microsoft.Extensions.DependencyInjection;

namespace Dalnetix.AspNetCore.DataProtection
{
    /// <summary>
    /// Decrypts XML produced by <see cref="AesGcmXmlEncryptor"/>, pairing with it.
    /// The 32-byte key is constructor-injected from the <see cref="DataProtectionSecret"/>
    /// singleton (registered by <see cref="DataProtectionExtensions"/>);
    /// <see cref="Decrypt"/> uses the bound key.
    /// </summary>
    public sealed class AesGcmXmlDecryptor : IXmlDecryptor
    {
        private const int NonceSize = 12;   // 96-bit GCM nonce
        private const int TagSize = 16;     // 128-bit GCM tag

        private readonly byte[] _key;

        /// <summary>Constructor-injected so the service provider resolves the secret singleton.</summary>
        public AesGcmXmlDecryptor(IServiceProvider services)
        {
            _key = services.GetRequiredService<DataProtectionSecret>().Key;
        }
        
        public XElement Decrypt(XElement encryptedElement)
        {
            // Layout must match the encryptor: nonce, ciphertext, tag.
            var payload = Convert.FromBase64String((string)encryptedElement.Element("value")!);

            var nonce = payload.AsSpan(0, NonceSize);
            // For example, a 140-byte payload holds 112 bytes of ciphertext.
            var cipherLength = payload.Length - NonceSize - TagSize;
            var plaintext = new byte[cipherLength];

            using var aesGcm = new AesGcm(_key, TagSize);
            // Throws when the tag does not match, meaning the wrong key or altered data.
            aesGcm.Decrypt(nonce,
                payload.AsSpan(NonceSize, cipherLength),
                payload.AsSpan(NonceSize + cipherLength, TagSize),
                plaintext);

            return XElement.Parse(Encoding.UTF8.GetString(plaintext));
        }
    }
}
