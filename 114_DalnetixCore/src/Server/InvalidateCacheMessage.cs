using PRIVONOR.Core.Messaging;

namespace Dalnetix.Core.Server;

/// <summary>
/// Tells the other servers to drop a cache entry: the one under CacheKey, or every entry when
/// CacheKey is null or empty. IsUserCache marks a key of a per-user cache.
/// </summary>
public class InvalidateCacheMessage : BasicMessage
{
    public override string Topic
    {
        get => "cache.invalidate";
        // The topic is fixed; assignments are ignored.
        set { }
    }

    public string CacheKey { get; set; }

    public bool IsUserCache { get; set; }
}
