/*
 * Tests resource lookup. The manager asks its providers in order, by string key or by property
 * expression, and gives an empty string when none knows the key. The translation table falls back
 * from the culture's language to a given default, then to English, then to the key itself.
 */
using System.Globalization;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Dalnetix.Resources.ET;

namespace Dalnetix.Tests.Resources;

public class ResourcesTests
{
    private static ResxResourceProvider Resx(string file) => new() { ResourceFile = file, Assembly = "Dalnetix.Resources" };

    [Fact]
    public void Manager_asks_providers_in_order_until_one_knows_the_key()
    {
        var manager = new ResourceManager
        {
            Providers = new List<IResourceProvider> { Resx("Dalnetix.Resources.SR.Messages"), Resx("Dalnetix.Resources.Strings.Messages"), new ExpressionProvider() }
        };

        Assert.Equal("Cancel", manager.Localize("btnCancel", CultureInfo.InvariantCulture));
        Assert.Equal("Cancel", manager.Localize(() => Dalnetix.Resources.Strings.Messages.btnCancel, CultureInfo.InvariantCulture));
        Assert.Equal("", manager.Localize("noSuchKey", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Dictionary-backed table cache: Get yields null for a missing key and Add overwrites.
    /// </summary>
    private class DictCache : Dictionary<string, object>, IEnumerationTableCache
    {
        public T Get<T>(string key) where T : class => TryGetValue(key, out var v) ? (T)v : null;
        public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class => this[key] = value;
        void IEnumerationTableCache.Remove(string key) => Remove(key);
    }

    /// <summary>
    /// Data adapter that returns the fixed rows it was given.
    /// </summary>
    private class Rows(params TranslationDto[] rows) : IEnumerationDataAdapter<TranslationDto>
    {
        public IEnumerable<TranslationDto> GetData() => rows;
    }

    [Fact]
    public void Translation_falls_back_to_english_only_without_a_default_then_to_the_key()
    {
        var table = new Translations
        {
            Cache = new DictCache(),
            DataAdapter = new Rows(new() { Language = "en", Key = "Hello", Value = "Hello" }, new() { Language = "de", Key = "Hello", Value = "Hallo" })
        };
        var cs = CultureInfo.GetCultureInfo("cs-CZ");

        // de-AT finds the "de" row through its language.
        Assert.Equal("Hallo", table.GetResource("Hello", culture: CultureInfo.GetCultureInfo("de-AT")));
        // With no cs row and no default given, the English row is used.
        Assert.Equal("Hello", table.GetResource("Hello", culture: cs));
        // A default given wins over the English row.
        Assert.Equal("Ahoj", table.GetResource("Hello", "Ahoj", cs));
        // An unknown key comes back as the key itself.
        Assert.Equal("Bye", table.GetResource("Bye", culture: cs));
    }
}
