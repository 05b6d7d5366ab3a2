using PRIVONOR.Core.Messaging;

namespace Dalnetix.Core.Server;

/// <summary>
/// Tells the servers that an object changed, so the cache entry under CacheKey is dropped.
/// </summary>
public class ObjectChangedMessage : BasicMessage
{
    public override string Topic
    {
        get => "object.changed";
        // The topic is fixed; assignments are ignored.
        set { }
    }

    public string CacheKey { get; set; }
}
