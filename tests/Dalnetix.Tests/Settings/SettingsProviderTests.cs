/*
 * Checks AbstractSettingsProvider: settings are loaded once, parsed and stored in the cache under
 * "Settings_" plus SettingsKey until Clear, and missing raw data falls back to DefaultSettings or
 * a new instance.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.Settings;

public class SettingsProviderTests
{
    /// <summary>
    /// LoadSettings counts its calls and returns Raw, and ParseSettings splits the raw text on
    /// commas.
    /// </summary>
    private class Provider : AbstractSettingsProvider<List<string>, string?>
    {
        public string? Raw;
        public int Loads;
        public override string? LoadSettings() { Loads++; return Raw; }
        public override List<string> ParseSettings(string? o) => o!.Split(',').ToList();
    }

    [Fact]
    public void Settings_are_loaded_parsed_and_cached_until_Clear()
    {
        var cache = new DictCache();
        var provider = new Provider { Raw = "a,b", Cache = cache, SettingsKey = "Tags" };

        // The second read is served from the cache, so LoadSettings ran only once.
        Assert.Equal(["a", "b"], provider.Settings);
        Assert.Equal(["a", "b"], provider.Settings);
        Assert.Equal(1, provider.Loads);
        Assert.True(cache.ContainsKey("Settings_Tags"));

        provider.Raw = "c";
        // After Clear, the next read loads again and picks up the changed raw text.
        provider.Clear();
        Assert.Equal(["c"], provider.Settings);
    }

    [Fact]
    public void Missing_settings_fall_back_to_defaults_or_a_new_instance()
    {
        var cache = new DictCache();
        // Raw is null, so the defaults are returned and cached as-is under "Settings_", since
        // SettingsKey is unset.
        var provider = new Provider { Cache = cache, DefaultSettings = ["d"] };
        Assert.Equal(["d"], provider.Settings);
        Assert.Same(provider.DefaultSettings, cache["Settings_"]);

        var bare = new Provider { Cache = new DictCache() };
        // Without defaults, a new empty list is returned.
        Assert.Empty(bare.Settings!);
    }
}
