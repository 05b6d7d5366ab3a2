using System.Collections.Concurrent;
using System.Reflection;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Tests.Fakes;

/// <summary>
/// Interface fake: members answer from the given setup by member name (a property getter is
/// "get_Name"), else with the default of their type; every call is recorded.
/// </summary>
public class Fake : DispatchProxy
{
    private readonly Dictionary<string, Func<object[], object>> _on = [];
    public List<(string Name, object[] Args)> Calls { get; } = [];

    public static T Of<T>(params (string Name, Func<object[], object> Answer)[] setup) where T : class
    {
        var proxy = Create<T, Fake>();
        foreach (var (name, answer) in setup)
            ((Fake)(object)proxy)._on[name] = answer;
        return proxy;
    }

    public static Fake Get(object proxy) => (Fake)proxy;

    protected override object Invoke(MethodInfo m, object[] args)
    {
        lock (Calls) Calls.Add((m.Name, args));
        if (_on.TryGetValue(m.Name, out var answer)) return answer(args);
        return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
    }
}

/// <summary>
/// Locator for the tests: objects registered by name or by type, added to one shared resolver.
/// </summary>
public class TestLocator : IResolver
{
    private static readonly TestLocator Instance = new();
    private readonly ConcurrentDictionary<string, object> _objects = new();

    public static void Register(string name, object o)
    {
        Instance._objects[name] = o;
        Locator.Resolver = Instance;
        // an enumeration table keeps the first instance it was resolved as (ET): the one registered now is read next
        for (var t = o.GetType(); t != null; t = t.BaseType)
            t.GetField("_tet", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
    }

    public static void Register<T>(T o) => Register(typeof(T).FullName, o);

    public T Resolve<T>() => (T)_objects[typeof(T).FullName];
    public T Resolve<T>(string name) => (T)_objects[name];
    public object Resolve(string name) => _objects[name];
    public bool ContainsObject(string name) => _objects.ContainsKey(name);
    public bool ContainsObject<T>() => _objects.ContainsKey(typeof(T).FullName);
}

public class DictCache : ConcurrentDictionary<string, object>, IEnumerationTableCache, Dalnetix.ModuleSettings.ISettingsCache
{
    public T Get<T>(string key) where T : class => TryGetValue(key, out var v) ? (T)v : null;
    public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class => this[key] = value;
    void IEnumerationTableCache.Remove(string key) => TryRemove(key, out _);
    void Dalnetix.ModuleSettings.ISettingsCache.Remove(string key) => TryRemove(key, out _);
}

public class ListAdapter<T>(params T[] items) : IEnumerationDataAdapter<T>
{
    public IEnumerable<T> GetData() => items;
}

public class ListGroupAdapter<T>(params T[] items) : ICollectionGroupAdapter<T> where T : Dalnetix.Core.Dto.ObjectWithIdDto
{
    public List<T> Items { get; } = [.. items];
    public string GroupKey { get; set; }
    public IEnumerable<T> GetData() => Items.ToList();
    public bool Add(T item)
    {
        if (item.Id == Guid.Empty) item.Id = Guid.NewGuid();
        Items.Add(item);
        return true;
    }
    public bool Remove(T item) => Items.Remove(item);
}
