/*
 * Bridges two hash schemes: new hashes always use PBKDF2, while Verify accepts a match under
 * either the PBKDF2 or the SHA-512 provider, so stored hashes in both formats keep verifying.
 */
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Security.Service
{
    public class IntermediateCryptoProvider : ICryptoProvider
    {
        private readonly Pbkdf2CryptoProvider _new = new Pbkdf2CryptoProvider();
        private readonly CryptoProvider _old = new CryptoProvider();

        public string ComputeHash(string plainText)
        {
            return _new.ComputeHash(plainText);
        }

        public bool Verify(string toBeVerified, string hash, bool isHashed = true)
        {
            return _new.Verify(toBeVerified, hash, isHashed) || _old.Verify(toBeVerified, hash, isHashed);
        }
    }
}
