/*
 * Translates a key only when BaseLocalizationScopeFactory.Factory has a current scope that is
 * Enabled, using that scope's Culture; otherwise the default text comes back. Provider starts as
 * NullTranslationProvider, which also returns the default, so nothing is translated until another
 * provider is assigned.
 */
using System.Globalization;
using System.Web;

namespace Dalnetix.Core.Localization;

public static class TranslationHelper
{
    public static string TranslateIfEnabled(string key, string defaultValue)
    {
        var scope = BaseLocalizationScopeFactory.Factory?.CurrentScope;
        // A null factory, a null scope and a disabled scope all skip Provider.
        if (scope is not { Enabled: true })
        {
            return defaultValue;
        }

        return Provider.Translate(key, defaultValue, scope.Culture);
    }

    /// <summary>ISO-639-1 two-letter language code of the active aol:L10N
    /// scope (e.g. "en", "de"), or empty when no scope is active.</summary>
    public static string ActiveLanguage
    {
        get
        {
            var scope = BaseLocalizationScopeFactory.Factory?.CurrentScope;
            return scope is { Enabled: true } ? scope.Culture.TwoLetterISOLanguageName : "";
        }
    }

    public static ITranslationProvider Provider { get; set; } = NullTranslationProvider.Instance;
}

internal sealed class NullTranslationProvider : ITranslationProvider
{
    public static readonly NullTranslationProvider Instance = new();

    public string Translate(string key, string defaultValue, CultureInfo culture) => defaultValue;
}
