/*
 * Computes hashes and verifies a value against a hash; isHashed defaults to true.
 */
namespace Dalnetix.Security.Service.Contract
{
    public interface ICryptoProvider
    {
        string ComputeHash(string plainText);
        bool Verify(string toBeVerified, string hash, bool isHashed=true);
    }
}
