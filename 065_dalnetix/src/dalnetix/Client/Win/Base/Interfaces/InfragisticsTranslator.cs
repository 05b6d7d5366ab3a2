using System.Globalization;
using System.Resources;
using System.Threading;
using dalnetix.Client.Win.SharedStrings.Ig;

using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

using Serilog;

namespace dalnetix.Client.Win.Base.Interfaces;

public static class InfragisticsTranslator {
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(InfragisticsTranslator));

    /// <summary>
    /// When culture is null, the current thread's UI culture decides the language, so call this
    /// after that culture has been set.
    /// </summary>
    public static void TranslateAll(CultureInfo? culture = null) {
        if (culture == null) {
            culture = Thread.CurrentThread.CurrentUICulture;
        }

        // English is skipped because the grid's built-in strings are used unchanged; any "en"
        // culture such as en-GB also returns here.
        if (culture.TwoLetterISOLanguageName == "en") {
            return;
        }

        // Infragistics adds language ressources to their assemblies. These will only be loaded when the CurrentCulture/CurrentUICulture is set. Switching only the language will not just use an alternate language bundle. We add them ourselves to the customizer using our own ressources.
        TranslateUltraWinGrid(culture);
    }

    private static void TranslateUltraWinGrid(CultureInfo culture)
    {
        ResourceManager rm = new(typeof(UltraWinGrid));
        // tryParents lets a specific culture such as de-AT fall back to the neutral de resources.
        ResourceSet? rs = rm.GetResourceSet(culture, createIfNotExists: true, tryParents: true);

        if (rs != null)
        {
            Log.Information("Translating UltraWinGrid");
            TranslateEach(rs, Resources.Customizer);
        }
        else
        {
            Log.Information($"UltraWinGrid translation for language {culture} not found");
        }
    }

    private static void TranslateEach(ResourceSet rs, ResourceCustomizer customizer) {
        foreach (System.Collections.DictionaryEntry entry in rs) {
            // Every entry is cast to string, so a non-string resource value throws an
            // InvalidCastException here.
            customizer.SetCustomizedString((string)entry.Key, (string)entry.Value);
        }
    }
}
