/*
 * Stores, reads and invalidates boolean rights decisions keyed by DataOwnerKey.
 */
namespace Dalnetix.Security.Service.Contract
{
    public interface IRightsCache
    {
        bool? Get(DataOwnerKey owner);
        void Add(bool o, DataOwnerKey key);
        void Invalidate(DataOwnerKey owner);
    }
}
