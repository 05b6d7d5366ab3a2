namespace Dalnetix.Cache.Service.Contract;

/// <summary>
/// A cache that tells when an item leaves it (expired or removed), by the item's key.
/// </summary>
public interface IEvictableCacheService {
    event Action<string> ItemEvicted;
}
