/*
 * Reads and writes the current identity, optionally under a caller-given key;
 * BaseWebSessionlessIdentityStorage implements it.
 */
namespace Dalnetix.Security.Service.Contract
{
    public interface IIdentityStorage
    {
        object Get();
        void Set(object idenetity, string key = null);
    }
}
