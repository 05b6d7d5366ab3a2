/*
 * Tests the cache wrapper over Microsoft's in-memory cache. The factory runs once per key, a
 * throwing factory leaves no entry behind, and Clear removes only entries added through the
 * wrapper when the underlying cache is shared.
 */
using Microsoft.Extensions.Caching.Memory;
using PRIVONOR.Core.Cache;

namespace Dalnetix.Tests.PrivonorCore;

public class MemoryCacheTests
{
    [Fact]
    public void GetOrCreate_builds_once_then_serves_the_cached_value()
    {
        var cache = new PRIVONOR.Core.Cache.MemoryCache();
        var calls = 0;
        var first = cache.GetOrCreate("k", () => { calls++; return new object(); });
        var second = cache.GetOrCreate("k", () => { calls++; return new object(); });
        Assert.Same(first, second);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void A_throwing_factory_caches_nothing_and_releases_the_key()
    {
        var cache = new PRIVONOR.Core.Cache.MemoryCache();
        // The factory's exception propagates unchanged. Afterwards the key is empty and a later
        // factory can fill it, so the key is not held.
        Assert.Throws<InvalidOperationException>(() => cache.GetOrCreate<string>("k", () => throw new InvalidOperationException()));
        Assert.Null(cache.Get<string>("k"));
        Assert.Equal("v", cache.GetOrCreate("k", () => "v"));
    }

    [Fact]
    public void Clear_removes_only_its_own_keys_from_a_shared_cache()
    {
        var shared = new Microsoft.Extensions.Caching.Memory.MemoryCache(new MemoryCacheOptions());
        shared.Set("other", "x");
        var cache = new PRIVONOR.Core.Cache.MemoryCache(shared);
        cache.Add("mine", "m");
        // Clear affects only keys the wrapper added itself; "other" was set directly on the shared
        // cache.
        cache.Clear();
        Assert.Null(cache.Get<string>("mine"));
        Assert.Equal("x", cache.Get<string>("other"));
    }
}
