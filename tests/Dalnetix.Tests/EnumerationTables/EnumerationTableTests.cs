/*
 * Tests the caching enumeration, dictionary and collection tables against in-test caches and
 * adapters and a localization scope factory. Reads go through the table's cache, so the adapters'
 * Loads and Gets counters show how often data was fetched. An add either goes to a collection
 * adapter and forces a reload, or stays in the cached list. The collection attribute keeps these
 * tests from running in parallel with others in the same collection, because the scope factory and
 * translation provider are static.
 */
using System.Globalization;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Localization;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Tests.EnumerationTables;

[Collection("Localization")]
public class EnumerationTableTests
{
    /// <summary>
    /// Cache over a plain dictionary: Get returns null on a miss, and Add overwrites any entry and
    /// ignores expiration.
    /// </summary>
    private class DictCache : Dictionary<string, object>, IEnumerationTableCache
    {
        public T Get<T>(string key) where T : class => TryGetValue(key, out var v) ? (T)v : null;
        public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class => this[key] = value;
        void IEnumerationTableCache.Remove(string key) => Remove(key);
    }

    private record Item(string Key, string Name) : ILocalizableDto
    {
        /// <summary>
        /// Returns a copy with the new name (a record with-expression), so the cached item keeps
        /// its original name.
        /// </summary>
        public object WithLocalizedName(string name) => this with { Name = name };
    }

    /// <summary>
    /// Collection adapter that counts GetData calls in Loads and hands out a fresh copy of its list
    /// each time.
    /// </summary>
    private class Adapter : ICollectionGroupAdapter<Item>
    {
        public List<Item> Items = [new("A", "Aspirin")];
        public int Loads;
        public string GroupKey { get; set; }
        public IEnumerable<Item> GetData() { Loads++; return Items.ToList(); }
        public bool Add(Item item) { Items.Add(item); return true; }
        public bool Remove(Item item) => Items.Remove(item);
    }

    private class Table : AbstractEnumerationTable<Table, Item>
    {
        public override Item Lookup(Item m) => FindByKey(m.Key);
        public override Item FindByKey(string key) => Data.FirstOrDefault(x => x.Key == key);
        protected override string GetLookupId(Item m) => m.Key;
        protected override string GetMemberKey(Item m) => m.Key;
    }

    private class Scope(bool enabled) : ILocalizationScope
    {
        public bool Enabled => enabled;
        public CultureInfo Culture => CultureInfo.GetCultureInfo("de");
        public ILocalizationScope PriorScope => null;
        public bool IsDisposed => false;
        public void Dispose() { }
    }

    private class ScopeFactory : BaseLocalizationScopeFactory
    {
        public override ILocalizationScope CreateScope(bool enabled, CultureInfo culture) => new Scope(enabled);
        public override ILocalizationScope CurrentScope { get; set; }
    }

    private class Translator : ITranslationProvider
    {
        /// <summary>
        /// The result shows every input; for example, key A, default Aspirin and culture de give
        /// "A:Aspirin@de".
        /// </summary>
        public string Translate(string key, string defaultValue, CultureInfo culture) => $"{key}:{defaultValue}@{culture.Name}";
    }

    [Fact]
    public void Data_is_loaded_once_and_localized_on_each_read_only_in_an_enabled_scope()
    {
        var adapter = new Adapter();
        var table = new Table { Cache = new DictCache(), DataAdapter = adapter };
        var factory = new ScopeFactory();
        // Provider and factory are static, so the prior provider is saved and both are reset in
        // finally.
        var prior = TranslationHelper.Provider;
        BaseLocalizationScopeFactory.Factory = factory;
        TranslationHelper.Provider = new Translator();
        try
        {
            // With no current scope the name stays as stored, an enabled scope translates it, and
            // a disabled one gives the plain name again; all three reads share one load.
            Assert.Equal("Aspirin", table["A"].Name);
            factory.CurrentScope = new Scope(true);
            Assert.Equal("A:Aspirin@de", table["A"].Name);
            factory.CurrentScope = new Scope(false);
            Assert.Equal("Aspirin", table["A"].Name);
            Assert.Equal(1, adapter.Loads);
        }
        finally
        {
            BaseLocalizationScopeFactory.Factory = null;
            TranslationHelper.Provider = prior;
        }
    }

    [Fact]
    public void Add_goes_to_a_collection_adapter_and_the_next_read_reloads()
    {
        var adapter = new Adapter();
        var table = new Table { Cache = new DictCache(), DataAdapter = adapter };
        // The miss on B costs one load; Add goes to the adapter, and the next read loads again,
        // giving two loads in all.
        Assert.Null(table["B"]);
        table.Add(new Item("B", "Brufen"));
        Assert.Equal("Brufen", table["B"].Name);
        Assert.Equal(2, adapter.Loads);
    }

    [Fact]
    public void Add_without_a_collection_adapter_is_kept_in_the_cached_list()
    {
        // ListAdapter has no Add, so the new item lives only in the table's cached list and is
        // found there.
        var table = new Table { Cache = new DictCache(), DataAdapter = new Fakes.ListAdapter<Item>(new Item("A", "Aspirin")) };
        table.Add(new Item("B", "Brufen"));
        Assert.Equal("Brufen", table["B"]?.Name);
    }

    private class DictAdapter : IDictionaryDataAdapter<string, string>
    {
        public Dictionary<string, string> Store = new() { ["a"] = "x" };
        public int Gets;
        /// <summary>
        /// Counts each call in Gets; Set and Remove change the store whatever cacheonly says.
        /// </summary>
        public string Get(string key) { Gets++; return Store.GetValueOrDefault(key); }
        public bool Set(string key, string value, bool cacheonly = true) { Store[key] = value; return true; }
        public bool Remove(string key, bool cacheonly = true) => Store.Remove(key);
    }

    private class DictTable : AbstractDictionaryTable<string, string>;

    [Fact]
    public void Dictionary_table_asks_the_adapter_once_per_key_and_caches_misses()
    {
        var adapter = new DictAdapter();
        var table = new DictTable { Cache = new DictCache(), DataAdapter = adapter };
        Assert.Equal("x", table["a"]);
        // The two lookups of the missing key and the second read of a cause no further calls, so
        // misses are cached too: one Get per key, two in all.
        Assert.False(table.TryGetValue("missing", out _));
        Assert.False(table.TryGetValue("missing", out _));
        Assert.Equal("x", table["a"]);
        Assert.Equal(2, adapter.Gets);

        // Add of an existing key throws and leaves the store unchanged, while the indexer
        // overwrites and writes through to the adapter.
        Assert.Throws<ArgumentException>(() => table.Add("a", "y"));
        Assert.Equal("x", adapter.Store["a"]);
        table["a"] = "y";
        Assert.Equal("y", adapter.Store["a"]);
    }

    [Fact]
    public void Dictionary_table_adds_a_key_that_was_looked_up_before_as_missing()
    {
        var adapter = new DictAdapter();
        var table = new DictTable { Cache = new DictCache(), DataAdapter = adapter };
        // A key already cached as missing can still be added, and its value is then readable from
        // the table.
        Assert.False(table.TryGetValue("b", out _));

        table.Add("b", "z");

        Assert.Equal("z", adapter.Store["b"]);
        Assert.Equal("z", table["b"]);
    }

    private class CollTable : AbstractCollectionTable<Item>
    {
        public override void Initialize() { }
        public override Item Lookup(Item m) => FindByKey(m.Key);
        public override Item FindByKey(string key) => Data.FirstOrDefault(x => x.Key == key);
    }

    [Fact]
    public void Collection_table_keeps_its_list_cached_until_an_add()
    {
        var adapter = new Adapter();
        var table = new CollTable { Cache = new DictCache(), DataAdapter = adapter };
        // Enumerating twice loads once; after Add the count of 2 comes from a second load.
        Assert.Single(table);
        Assert.Single(table);
        table.Add(new Item("B", "Brufen"));
        Assert.Equal(2, table.Count);
        Assert.Equal(2, adapter.Loads);
    }
}
