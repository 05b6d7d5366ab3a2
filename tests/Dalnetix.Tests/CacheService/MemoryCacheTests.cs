/*
 * Tests MemoryCache, NoMemoryCache and UserMemoryCache against DispatchProxy fakes: BusFake stands
 * in for both the bus manager and the bus, recording each InvalidateCacheMessage published, and
 * SecurityFake answers only the current user. Bus() links a manager proxy to a bus proxy, so a
 * cache that publishes through manager.Bus reaches the recorder. Tests check how often factories
 * run, reads with the wrong type, removal announcements and ItemEvicted, separation of entries
 * between users, and Clear.
 */
using System.Reflection;
using Dalnetix.Cache.Service;
using Dalnetix.Core.Server;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Tests.CacheService;

public class MemoryCacheTests
{
    /// <summary>
    /// Bus manager and bus in one: keeps what is published.
    /// </summary>
    public class BusFake : DispatchProxy
    {
        /// <summary>
        /// Messages are kept in publish order, so tests can assert a single announcement.
        /// </summary>
        public List<InvalidateCacheMessage> Published { get; } = new();
        public object Bus { get; set; }

        /// <summary>
        /// Only the Bus getter and Publish are answered; any other member throws
        /// NotSupportedException, so a test fails if the cache uses anything else.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            "get_Bus" => Bus,
            "Publish" => Record((InvalidateCacheMessage)args[0]),
            _ => throw new NotSupportedException(method.Name)
        };

        /// <summary>
        /// Publish returns nothing, so the proxy hands back null after recording.
        /// </summary>
        private object Record(InvalidateCacheMessage msg) { Published.Add(msg); return null; }
    }

    public class SecurityFake : DispatchProxy
    {
        public UserDto User { get; set; }
        /// <summary>
        /// Any member other than the CurrentUser getter throws, so the user caches may only ask who
        /// the user is.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) =>
            method.Name == "get_CurrentUser" ? User : throw new NotSupportedException(method.Name);
    }

    private static (IMessageBusManager manager, BusFake recorder) Bus()
    {
        var bus = DispatchProxy.Create<IMessageBus, BusFake>();
        // One BusFake type serves both proxies: the manager's Bus getter returns the bus proxy,
        // and only that proxy's Publish calls are recorded.
        var manager = DispatchProxy.Create<IMessageBusManager, BusFake>();
        ((BusFake)(object)manager).Bus = bus;
        // Casting through object gets the BusFake instance behind the proxy interface, so tests
        // can read Published.
        return (manager, (BusFake)(object)bus);
    }

    private static ISecurityService As(Guid userId)
    {
        var security = DispatchProxy.Create<ISecurityService, SecurityFake>();
        ((SecurityFake)(object)security).User = new UserDto(userId);
        return security;
    }

    [Fact]
    public void GetOrCreate_runs_the_factory_once_and_Remove_announces_only_present_keys()
    {
        var (manager, bus) = Bus();
        var cache = new MemoryCache { MessageBusManager = manager };
        var evicted = new List<string>();
        cache.ItemEvicted += evicted.Add;
        var key = Guid.NewGuid().ToString();
        var calls = 0;

        // The second call finds the cached "value", so its factory never runs and calls stays 1.
        var first = cache.GetOrCreate(key, () => { calls++; return "value"; });
        var second = cache.GetOrCreate(key, () => { calls++; return "other"; });
        Assert.Equal(("value", "value", 1), (first, second, calls));
        // Reading the entry as the wrong type yields null instead of throwing.
        Assert.Null(cache.Get<List<string>>(key));

        cache.Remove(key);
        // The second Remove finds nothing, so exactly one message is published and ItemEvicted
        // fires once.
        cache.Remove(key);
        Assert.Null(cache.Get<string>(key));
        Assert.Equal(key, Assert.Single(bus.Published).CacheKey);
        Assert.Equal(new[] { key }, evicted);
    }

    [Fact]
    public void NoMemoryCache_keeps_nothing()
    {
        var cache = new NoMemoryCache();
        var key = Guid.NewGuid().ToString();
        var calls = 0;
        cache.GetOrCreate(key, () => { calls++; return "v"; });
        cache.GetOrCreate(key, () => { calls++; return "v"; });
        // Nothing is stored, so the factory runs on every call and Get finds nothing.
        Assert.Equal(2, calls);
        Assert.Null(cache.Get<string>(key));
    }

    [Fact]
    public void UserMemoryCache_keeps_each_users_entries_apart()
    {
        var (manager, bus) = Bus();
        var anna = Guid.NewGuid();
        var key = Guid.NewGuid().ToString();
        var annasCache = new UserMemoryCache { MessageBusManager = manager, SecurityService = As(anna) };
        // Both caches share one bus manager and differ only in the current user.
        var bobsCache = new UserMemoryCache { MessageBusManager = manager, SecurityService = As(Guid.NewGuid()) };

        annasCache.Add("anna's", key);
        Assert.Equal("anna's", annasCache.Get<string>(key));
        Assert.Null(bobsCache.Get<string>(key));
        // Bob's factory runs because Anna's entry under the same key is not visible to him.
        Assert.Equal("bob's", bobsCache.GetOrCreate(key, () => "bob's"));

        annasCache.Remove(key);
        var msg = Assert.Single(bus.Published);
        // The announced key is the caller's key, an underscore, then the user id, flagged as a
        // user-cache message.
        Assert.Equal((key + "_" + anna, true), (msg.CacheKey, msg.IsUserCache));
        // Removing Anna's entry leaves Bob's entry under the same key in place.
        Assert.Equal("bob's", bobsCache.Get<string>(key));
    }

    [Fact]
    public void Clear_announces_every_entry_it_removes()
    {
        var (manager, bus) = Bus();
        var cache = new MemoryCache { MessageBusManager = manager };
        var evicted = new List<string>();
        cache.ItemEvicted += evicted.Add;
        var key = Guid.NewGuid().ToString();
        cache.Add("value", key);

        cache.Clear();

        Assert.Null(cache.Get<string>(key));
        // Contains is used because the cache may hold entries other than this one.
        Assert.Contains(bus.Published, m => m.CacheKey == key);
        Assert.Contains(key, evicted);
    }
}
